// Stand-in for DOTween (DG.Tweening): controlling a running tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        // Stops the tween where it is (no OnComplete); OnKill is called.
        public static void Kill(this Tween t)
        {
            // Killing no tween does nothing, as in DOTween.
            if (t == null)
            {
                return;
            }
            t.Kill();
        }
    }
}
