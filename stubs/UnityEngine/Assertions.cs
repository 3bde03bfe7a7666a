// Stand-in for the Unity engine (UnityEngine.Assertions): the scripts import this namespace but call none of its checks.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
