// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour and
// MonoBehaviour. Scene objects live in Engine's world; a prefab is an asset GameObject made from a
// build function, kept out of the scene, and Instantiate runs that function.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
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

        public override bool Equals(object other)
        {
            // This compares references only, so a destroyed object never equals null here. Unity's
            // Equals follows ==, so there a destroyed object does equal null.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            if (original is null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a prefab made with a build function can be copied here: a component fails this
            // cast, and a GameObject with a null build throws on the call. Unity clones any
            // Object, scene objects and components included.
            GameObject prefab = (GameObject)original;
            GameObject copy = prefab.build();
            copy.name = prefab.name + "(Clone)";
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.SetParent(parent, false);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = (GameObject)Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = (GameObject)Instantiate(original, position, rotation);
            copy.transform.SetParent(parent, true);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        /// <summary>
        /// Destroys a GameObject at the end of this frame, or t seconds later.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Anything other than a GameObject is ignored here, while Unity also destroys
            // components.
            if (obj is GameObject go)
            {
                Engine.Destroy(go, t);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> build;
        internal bool kept;
        private bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
            Engine.objects.Add(this);
        }

        internal GameObject(string name, Func<GameObject> build)
        {
            this.name = name;
            this.build = build;
            Attach(new Transform());
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            return Attach((Component)Activator.CreateInstance(type));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// This object's and its active children's components, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Finds an active object by name, or by a path of names such as "GameCanvas/GamePanel".
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.IsAt(path));
        }

        private bool IsAt(string[] path)
        {
            Transform t = transform;
            for (int i = path.Length - 1; i >= 0; i--)
            {
                if (t is null || t.gameObject.name != path[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Transform t)
            {
                transform = t;
            }
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        /// <summary>
        /// Only the getter is overridden, so setting a component's name stores into the base field,
        /// which this getter never reads. In Unity, setting it renames the GameObject.
        /// </summary>
        public override string name
        {
            get { return gameObject.name; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Engine.FindMessage(GetType(), methodName).Invoke(this, null));
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// Unity's own tooltip; the behaviour tree's tasks alias Tooltip to Behavior Designer's, and
    /// this one makes that alias the only plain match, as in Unity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
