// Stand-in for the Unity engine (UnityEngine.Rendering): a sorting group keeps its order; nothing is drawn.
namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
    }
}
