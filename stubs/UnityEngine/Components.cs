// Stand-in for Unity's components: Component, Transform, Behaviour, MonoBehaviour and the small built-in components.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
    }

    /// <summary>Position, rotation and scale are local; position adds up the parent chain (no rotation or scale math).</summary>
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Setting it keeps the local values.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            // Unity's parent setter keeps the world position instead and changes the local values
            // to match.
            set
            {
                Reparent(value);
                Host.Sync(gameObject);
            }
        }

        internal void Reparent(Transform value)
        {
            if ((object)parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if ((object)value != null)
                value.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>A child by name, or a path of names separated by '/'.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool awoken, enabledSent, started;

        /// <summary>Changing it sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Host.Sync(gameObject);
            }
        }

        internal bool ActiveAndEnabled { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class Collider : Component
    {
        /// <summary>
        /// Both fields are plain data here. Unity computes a collider's bounds in world space and
        /// makes them read-only, and switching a Unity collider's enabled off stops its collisions.
        /// </summary>
        public Bounds bounds;
        public bool isTrigger;
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Animation : Component
    {
        /// <summary>
        /// Only logs. Unity's Animation.Play starts the clip and returns a bool telling whether it
        /// could.
        /// </summary>
        public void Play(string clip)
        {
            Debug.Log("Animation.Play " + clip + " on " + name);
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
