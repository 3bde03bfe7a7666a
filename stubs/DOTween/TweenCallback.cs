// Stand-in for DOTween (DG.Tweening): the callback type of OnComplete, OnKill and sequence callbacks.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
