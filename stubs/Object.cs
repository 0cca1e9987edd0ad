// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform) that the game's scripts run on. Lifetimes and messages are served by Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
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

        public override bool Equals(object o)
        {
            return o is Object other ? this == other : IsNull(this) && o == null;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        /// Copies the object with its children and components; references into the copied
        /// hierarchy point at the copies.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            // Only a GameObject can be passed in this stub: a Component original fails this cast,
            // whereas Unity clones the component's whole object and returns the copied component.
            GameObject copy = ((GameObject)(Object)original).CopyTree(map);
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform))
                {
                    RemapFields(c, map);
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activated(copy);
            return (T)(Object)copy;
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                // Only fields typed as Object or Object[] are pointed at the copies. References
                // held in a List stay on the originals, whereas Unity's Instantiate remaps them
                // too.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (v is Object[] array)
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (!ReferenceEquals(array[i], null) && map.TryGetValue(array[i], out Object m))
                            {
                                copy.SetValue(m, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // Any object is flagged here, a child object too, while Unity applies
            // DontDestroyOnLoad only to root objects.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.persistent = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject go in child.gameObject.Tree())
                {
                    yield return go;
                }
            }
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map)
        {
            // Every copy keeps the original name, the root included, while Unity adds "(Clone)" to
            // the root copy's name.
            GameObject copy = new GameObject(name);
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelf = activeSelf;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            map[this] = copy;
            map[transform] = copy.transform;
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private ones too, and leaves Lists and
                // arrays of non-Object values shared with the original, while Unity's copy gets
                // its own serialized collections.
                Component cc = (Component)c.Copy();
                cc.gameObject = copy;
                cc.Renew();
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in transform.children)
            {
                GameObject childCopy = child.gameObject.CopyTree(map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
            {
                return;
            }
            if (!value)
            {
                if (activeInHierarchy)
                {
                    Engine.Deactivating(this);
                }
                activeSelf = false;
            }
            else
            {
                activeSelf = true;
                Engine.Activated(this);
            }
        }

        /// Adds the types of T's [RequireComponent] first, as Unity does.
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!components.Any(c => r.requiredType.IsInstanceOfType(c)))
                {
                    AddComponent(r.requiredType);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Engine.Activated(this);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName)
        {
            Engine.Send(this, methodName, null, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Engine.Send(this, methodName, value, true);
        }

        public static GameObject Find(string name)
        {
            // Only a whole name matches here, while Unity's Find also takes a path of parent and
            // child names joined by a slash.
            return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws.
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken;

        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal virtual void Renew()
        {
            awoken = false;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Renew()
        {
            base.Renew();
            started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        /// Keeps the world position and turning, as setting parent does.
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            position = pos;
            rotation = rot;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get
            {
                return parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            }
            set
            {
                if (parent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent.lossyScale;
                Vector3 v = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                localPosition = new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type requiredType;

        public RequireComponent(Type requiredComponent)
        {
            requiredType = requiredComponent;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
    }
}
