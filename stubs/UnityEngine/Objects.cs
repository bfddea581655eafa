// Stand-in for Unity's engine: objects, components and the scripts' messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();

        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = Copy(original);
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            // Only components are copied, not children, unlike Unity, whose Instantiate clones the
            // whole hierarchy.
            foreach (var component in original.components)
                copy.components.Add(component.CopyTo(copy));
            return copy;
        }

        // the object goes at the end of the frame
        public static void Destroy(GameObject obj) => destroyed.Add(obj);

        internal static void DestroyPending()
        {
            while (destroyed.Count > 0)
            {
                var go = destroyed.First();
                destroyed.Remove(go);
                if (!SceneManager.objects.Remove(go)) continue;  // a prefab, or gone already
                go.transform.SetParent(null);
                foreach (var child in go.transform.children.ToArray())
                    destroyed.Add(child.gameObject);
                go.Send("OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => SceneManager.objects.Find(o => o.activeSelf && o.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => SceneManager.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();

        // Stand-in only: takes the object out of the scene, as a prefab that Instantiate copies
        public GameObject AsPrefab()
        {
            SceneManager.objects.Remove(this);
            return this;
        }

        internal void Send(string message, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
                behaviour.Send(message, args);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject go)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = go;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parent;

        public Vector3 position { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
        /// <summary>
        /// Starts as the all-zero quaternion, not identity as in Unity.
        /// </summary>
        public Quaternion rotation { get; set; }
        public int childCount => children.Count;

        /// <summary>
        /// A child's position stays its own world position, so moving a parent leaves its children
        /// in place, unlike Unity.
        /// </summary>
        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform Find(string n) => children.Find(c => c.name == n);

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Moves in world space, unlike Unity's Translate(Vector3), which moves along the object's
        /// own axes.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity's messages are found by name, private or public; what one throws is logged and the frame goes on
        internal void Send(string message, params object[] args)
        {
            try
            {
                GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    // a trigger volume: the box of its transform's localScale centred on its position
    public class Collider : Component
    {
        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, s = (transform.localScale + other.transform.localScale) * 0.5f;
            return Math.Abs(d.x) < s.x && Math.Abs(d.y) < s.y && Math.Abs(d.z) < s.z;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
