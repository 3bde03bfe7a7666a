// Stand-in for the Unity engine (UnityEngine): Component and Behaviour, attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject attachedTo;
        internal bool awoken;
        internal bool started;
        internal bool enabledCalled;    // OnEnable ran and OnDisable has not yet

        public GameObject gameObject => attachedTo;
        public Transform transform => attachedTo.transform;

        public string tag
        {
            get => attachedTo.tag;
            set => attachedTo.tag = value;
        }

        public bool CompareTag(string tag) => attachedTo.tag == tag;

        public T GetComponent<T>() => attachedTo.GetComponent<T>();
        public Component GetComponent(System.Type type) => attachedTo.GetComponent(type);
        public Component GetComponent(string type) => attachedTo.GetComponent(type);
        public T[] GetComponents<T>() => attachedTo.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => attachedTo.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            attachedTo.SendMessage(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue != value)
                {
                    enabledValue = value;
                    EngineHost.RefreshComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled => enabledCalled;
    }
}
