// Stand-in for the Unity engine: Object (names, null semantics of destroyed objects, Instantiate, Destroy, Find)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool destroyed;

        /// <summary>
        /// Reading the name of a destroyed object still gives its name here; Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        /// <summary>
        /// Equals is plain reference equality, so a destroyed object does not equal null, unlike
        /// Unity, whose Equals treats destroyed objects as null just as == does.
        /// </summary>
        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        // Destroyed at the end of the frame (OnDisable and OnDestroy are sent then).
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Components (enabled or not) on active objects, and active objects themselves.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                T self = go as T;
                if (self != null)
                {
                    result.Add(self);
                }
                foreach (Component c in go.components)
                {
                    T t = c as T;
                    if (t != null)
                    {
                        result.Add(t);
                    }
                }
            }
            return result.ToArray();
        }

        // Copies the whole tree of the given object (or of the component's object) to the root and
        // returns the copy of what was passed.
        public static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject;
            if (source == null)
            {
                Component component = original as Component;
                if (component == null)
                {
                    // A ScriptableObject passed here throws, while Unity's Instantiate copies it
                    // too.
                    throw new ArgumentException("Instantiate takes a GameObject or a Component");
                }
                source = component.gameObject;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(SameObjectComparer<Object>.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    Behaviour b = from as Behaviour;
                    if (b != null)
                    {
                        ((Behaviour)pair.Value).m_Enabled = b.m_Enabled;
                    }
                }
            }

            // The tree was built inactive; activating it now sends Awake and OnEnable.
            copy.SetActive(source.activeSelf);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.activeSelfValue = parent != null && source.activeSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.AttachTo(parent);
                go.transform.localPosition = source.transform.localPosition;
                go.transform.localRotation = source.transform.localRotation;
                go.transform.localScale = source.transform.localScale;
            }
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    made.gameObject = go;
                    go.components.Add(made);
                    map[c] = made;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        // Public and [SerializeField] fields, as the engine serializes them; the stand-in's own
        // engine types also keep their private plain values.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Namespace == "UnityEngine";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                    {
                        continue;
                    }
                    object value;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                    {
                        if (TryCopy(f.GetValue(from), f.FieldType, map, out value))
                        {
                            f.SetValue(to, value);
                        }
                    }
                    else if (engineType && (f.FieldType.IsValueType || f.FieldType == typeof(string) || typeof(Object).IsAssignableFrom(f.FieldType)))
                    {
                        TryCopy(f.GetValue(from), f.FieldType, map, out value);
                        f.SetValue(to, value);
                    }
                }
            }
        }

        static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object mapped;
                if (value != null && map.TryGetValue((Object)value, out mapped))
                {
                    result = mapped;
                }
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                // A null array or list stays null in the copy; Unity's serializer does not keep
                // null here and gives the copy an empty one.
                if (value == null)
                {
                    return true;
                }
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object element;
                    if (!TryCopy(source.GetValue(i), type.GetElementType(), map, out element))
                    {
                        return false;
                    }
                    copy.SetValue(element, i);
                }
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (value == null)
                {
                    return true;
                }
                Type elementType = type.GetGenericArguments()[0];
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    object element;
                    if (!TryCopy(item, elementType, map, out element))
                    {
                        return false;
                    }
                    copy.Add(element);
                }
                result = copy;
                return true;
            }
            if (type.IsValueType && type.Namespace == "UnityEngine")
            {
                return true;
            }
            // [Serializable] classes and structs (not the framework's collections) are copied member
            // by member.
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !type.FullName.StartsWith("System.")
                && !typeof(Delegate).IsAssignableFrom(type))
            {
                // A null [Serializable] class field also stays null, where Unity fills the copy's
                // field with a new instance.
                if (value == null)
                {
                    return true;
                }
                object copy = type.IsValueType ? value : Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                result = copy;
                return true;
            }
            // Any other struct, such as one without [Serializable] or a System type like DateTime,
            // is copied as it is, whereas Unity does not copy fields it cannot serialize.
            return type.IsValueType;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Only the constructor runs; Unity's CreateInstance also calls Awake and OnEnable on
            // the new object and needs no public parameterless constructor.
            return new T();
        }
    }
}
