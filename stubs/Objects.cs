// Stand-in for the Unity engine, not the engine itself: the objects, components and transforms
// that the game's scripts use, written from their calls so that the scripts run outside Unity.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Host.destroyQueue.Add((GameObject)obj);

        /// <summary>
        /// Position and rotation are ignored and only a GameObject can be given; Unity places the
        /// copy there and also accepts a component, returning the copied component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => ((GameObject)original).Clone(null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => (T)(Object)((GameObject)(Object)original).Clone(parent);

        public static T[] FindObjectsOfType<T>() where T : Component
            => Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the whole name is matched here; Unity's Find also accepts a path with slashes
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Host.behaviours.Add(behaviour);
            }
            if (component is UI.Image)
            {
                AddComponent<CanvasRenderer>();
            }
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy)
            {
                Host.Wake(this);
            }
            if (was && !activeInHierarchy)
            {
                Host.coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            }
        }

        /// <summary>Copies this object with its children and components; Awake runs once the copy stands.</summary>
        internal GameObject Clone(Transform parent)
        {
            bool building = Host.building;
            Host.building = true;
            var copy = CopyTree(name + "(Clone)");
            Host.building = building;
            copy.transform.SetParent(parent);
            return copy;
        }

        private GameObject CopyTree(string copyName)
        {
            var copy = new GameObject(copyName) { activeSelf = activeSelf };
            copy.transform.localScale = transform.localScale;
            ((RectTransform)copy.transform).anchoredPosition = ((RectTransform)transform).anchoredPosition;
            foreach (var component in components.Skip(1))
            {
                var copied = component.CopyTo(copy);
                copy.components.Add(copied);
                if (copied is MonoBehaviour behaviour)
                {
                    Host.behaviours.Add(behaviour);
                }
            }
            foreach (var child in transform.children)
            {
                child.gameObject.CopyTree(child.gameObject.name).transform.SetParent(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// The copy is shallow, so fields that point at objects inside the original hierarchy still
        /// point at the originals; Unity's Instantiate remaps such references to the matching
        /// copies.
        /// </summary>
        internal virtual Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Runs the named IEnumerator method of this script up to its first yield at once.</summary>
        public Coroutine StartCoroutine(string methodName) => Host.StartCoroutine(this, methodName, new object[0]);

        public Coroutine StartCoroutine(string methodName, object value) => Host.StartCoroutine(this, methodName, new[] { value });

        public void StopCoroutine(string methodName) => Host.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this) && c.methodName == methodName);

        internal override Component CopyTo(GameObject owner)
        {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform parent;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>The object becomes the parent's last child.</summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            Host.Wake(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
