// Stand-in for the Unity engine (UnityEngine): Instantiate's copying of an object tree and its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;
        private static readonly HashSet<Type> baseTypes = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform),
        };

        // Public or [SerializeField] instance fields, inherited ones too, not readonly, [NonSerialized] or delegates.
        // With `cloning`, every field an engine stand-in type declares is copied, as the engine keeps all their state.
        internal static IEnumerable<FieldInfo> SerializedFields(Type type, bool cloning)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (baseTypes.Contains(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if ((cloning && t.Assembly == engineAssembly) || f.IsPublic
                        || f.IsDefined(typeof(SerializeField)))
                    {
                        yield return f;
                    }
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only GameObjects and components get cloned; Unity's Instantiate also copies other
            // objects, such as ScriptableObjects and materials.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported here.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, pair.Value, map, 0, true);
                }
            }
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (worldPositionStays)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
                t.localScale = source.transform.lossyScale;
                t.SetParent(parent, true);
            }
            else if ((object)parent != null)
            {
                t.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            if ((object)parent == null || !parent.gameObject.isAsset)
            {
                EngineHost.MakeLive(clone);
            }
            return (T)map[original];
        }

        // New objects and components for the tree, not yet live; `map` pairs each original with its copy.
        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name, true);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelfValue = source.activeSelfValue;
            go.isPlaceholder = source.isPlaceholder;
            go.rectTransform.CopyFrom(source.rectTransform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.attachedTo = go;
                go.components.Add(copy);
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.rectTransform.parentTransform = go.rectTransform;
                go.rectTransform.children.Add(childCopy.rectTransform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map, int depth, bool cloning)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType(), cloning))
            {
                if (TryCopy(f.GetValue(from), map, depth, out object value))
                {
                    f.SetValue(to, value);
                }
            }
        }

        // Engine objects inside the tree point at their copies; arrays, lists and [Serializable] classes are copied.
        // False for what the engine would not serialize: the copy then keeps its own initial value.
        private static bool TryCopy(object value, Dictionary<object, object> map, int depth, out object result)
        {
            result = value;
            // Any struct is copied whole and null stays null, while Unity skips structs lacking
            // [Serializable] and gives a null [Serializable] class field a new instance.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return true;
            }
            if (value is Object o)
            {
                if (map.TryGetValue(o, out object mapped))
                {
                    result = mapped;
                }
                return true;
            }
            Type type = value.GetType();
            // Arrays and lists nested inside these are copied too, though Unity serializes neither
            // nested arrays nor nested lists.
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    if (TryCopy(source.GetValue(i), map, depth, out object element))
                    {
                        copy.SetValue(element, i);
                    }
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(TryCopy(item, map, depth, out object element) ? element : null);
                }
                result = copy;
                return true;
            }
            // Delegates land here only inside arrays, lists or object-typed fields, and Unity
            // serializes none of those.
            if (value is Delegate call)
            {
                // A listener on an object of the tree calls that object's copy.
                result = call.Target != null && map.TryGetValue(call.Target, out object target)
                    ? Delegate.CreateDelegate(call.GetType(), target, call.Method) : call;
                return true;
            }
            bool serializable = Attribute.IsDefined(type, typeof(SerializableAttribute)) && !(type.Namespace ?? "").StartsWith("System");
            if (!serializable || value is Delegate || depth >= 10)
            {
                return false;
            }
            // Built from the value's own type, whereas Unity serializes by the field's declared
            // type, so there a derived instance comes back as the base type.
            object instance;
            try
            {
                instance = Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                instance = RuntimeHelpers.GetUninitializedObject(type);
            }
            CopyFields(value, instance, map, depth + 1, false);
            result = instance;
            return true;
        }
    }
}
