// Stand-in for the Unity engine (UnityEngine): GameObject, a named list of components with a RectTransform.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver,
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rectTransform;
        internal bool isAsset;          // a prefab or placeholder asset: no lifecycle, not in LiveObjects
        internal bool isPlaceholder;    // built by the host: missing engine components are added on request
        internal bool keepOnLoad;       // DontDestroyOnLoad
        internal bool destroying;       // OnDisable/OnDestroy running, destroyed at the end
        internal bool activeSelfValue = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject()
            : this("New Game Object", false)
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = true;
            // Every object here gets a RectTransform as its transform, while in Unity only UI
            // objects carry a RectTransform and other objects have a plain Transform.
            rectTransform = new RectTransform();
            rectTransform.attachedTo = this;
            components.Add(rectTransform);
            if (!asset)
            {
                EngineHost.MakeLive(this);
            }
        }

        public Transform transform => rectTransform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = rectTransform.parent;
                return activeSelfValue && ((object)parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return rectTransform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.attachedTo = this;
            components.Add(c);
            EngineHost.RefreshComponent(c);
            return c;
        }

        public T GetComponent<T>() => GetComponent(typeof(T)) is T t ? t : default;

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            // A placeholder stands for a complete object: an engine component it lacks is added blank.
            if (isPlaceholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract
                && type.Assembly == typeof(GameObject).Assembly)
            {
                // Unity's GetComponent never adds a component; it returns null when none matches.
                return AddComponent(type);
            }
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
            {
                if (c.GetType().Name == type)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(this, includeInactive, list);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.rectTransform.children)
            {
                CollectInChildren(child.gameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour)
                {
                    MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, true);
                    if (m != null)
                    {
                        received = true;
                        EngineHost.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // The first active live object with this name.
        public static GameObject Find(string name)
        {
            // Unity's Find also treats a name containing slashes as a path down the hierarchy, but
            // this stub only returns an object whose name equals the whole string.
            foreach (GameObject go in EngineHost.LiveObjects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
