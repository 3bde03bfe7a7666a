// Stand-in for the Unity engine (UnityEngine): canvas, canvas group, camera and screen-to-rect math; screen points and world positions are the same plain units.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        // The scene's camera. Scenes here are built without one, so the first call in a scene adds it.
        public static Camera main
        {
            get
            {
                var camera = FindObjectOfType<Camera>();
                if (camera == null)
                {
                    camera = new GameObject("Main Camera").AddComponent<Camera>();
                }
                return camera;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public static class RectTransformUtility
    {
        // The point relative to the rect's pivot, in the rect's own units; the camera is ignored.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 origin = rect.position;
            Vector3 scale = rect.lossyScale;
            localPoint = new Vector2((screenPoint.x - origin.x) / scale.x, (screenPoint.y - origin.y) / scale.y);
            return true;
        }
    }
}
