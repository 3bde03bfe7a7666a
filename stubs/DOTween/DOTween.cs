// Stand-in for DOTween (DG.Tweening): the static entry point that makes sequences.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}
