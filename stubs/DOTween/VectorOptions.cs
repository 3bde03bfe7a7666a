// Stand-in for DOTween (DG.Tweening.Plugins.Options): the options namespace PictureArea.cs imports; this stand-in's vector tweens take no options, so the type is empty.
namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }
}
