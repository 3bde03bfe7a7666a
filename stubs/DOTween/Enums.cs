// Stand-in for DOTween (DG.Tweening): the option enums the scripts name.
namespace DG.Tweening
{
    /// <summary>
    /// DOTween's Ease has many more curves than these.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InOutQuad,
        OutCubic,
        InCirc,
        OutCirc,
        InBack,
        OutBack,
        Flash,
        InOutFlash
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum PathType
    {
        Linear
    }

    public enum PathMode
    {
        Full3D
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }
}
