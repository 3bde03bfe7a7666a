// Stand-in for the Unity engine (UnityEngine.Video): a video player component that plays nothing.
namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
    }
}
