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

        public T GetComponent<T>() => attachedTo.GetComponent<T>();
        public Component GetComponent(string type) => attachedTo.GetComponent(type);
        public T[] GetComponents<T>() => attachedTo.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => attachedTo.GetComponentsInChildren<T>(includeInactive);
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
