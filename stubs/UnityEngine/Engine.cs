// Stand-in for Unity's player loop: the host runs frames, sends the messages by name, destroys objects, loads scenes and copies objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>Set by the host; builds the level's objects.</summary>
        public static Action<int> SceneBuilder;

        /// <summary>Every Debug line, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int pendingLevel = -1;
        static bool building;

        /// <summary>Every live scene GameObject (templates excluded).</summary>
        public static IEnumerable<GameObject> Objects { get { return scene.ToArray(); } }

        /// <summary>Builds the first scene; Unity sends no OnLevelWasLoaded for it.</summary>
        public static void Boot(int level) { Build(level); }

        public static void Later(Action a) { later.Add(a); }

        /// <summary>One frame of the given unscaled length.</summary>
        public static void Frame(float seconds)
        {
            Time.Advance(seconds);
            Action[] actions = later.ToArray();
            later.Clear();
            foreach (Action a in actions)
            {
                try { a(); }
                catch (Exception e) { LogException(e); }
            }
            for (bool any = true; any;)
            {
                any = false;
                foreach (MonoBehaviour b in Behaviours())
                    if (!b.started && b.ActiveAndEnabled)
                    {
                        b.started = any = true;
                        Send(b, "Start");
                    }
            }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.ActiveAndEnabled)
                    Send(b, "Update");
            Resume(false);
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.ActiveAndEnabled)
                    Send(b, "LateUpdate");
            Resume(true);
            while (destroyQueue.Count > 0)
            {
                Object[] doomed = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in doomed)
                    DestroyNow(o);
            }
            if (pendingLevel >= 0)
                Load();
            Input.EndFrame();
        }

        /// <summary>Sends a message to every live behaviour on an active object.</summary>
        public static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    Send(b, message, args);
        }

        public static void Trigger(GameObject target, Collider other)
        {
            if (target.activeInHierarchy)
                foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToArray())
                    Send(b, "OnTriggerEnter", other);
        }

        /// <summary>Tests: back to an empty engine.</summary>
        public static void Reset()
        {
            building = false;
            pendingLevel = -1;
            later.Clear();
            destroyQueue.Clear();
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            scene.Clear();
            routines.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.loadedLevel = 0;
            Application.QuitRequested = false;
            Log.Clear();
        }

        static List<MonoBehaviour> Behaviours() { return scene.SelectMany(go => go.components).OfType<MonoBehaviour>().ToList(); }

        static void Build(int level)
        {
            Application.loadedLevel = level;
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { SceneBuilder(level); }
            finally { building = false; }
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null)
                    Sync(go);
        }

        static void Load()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                    DestroyNow(go);
            Build(level);
            foreach (MonoBehaviour b in Behaviours())
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                    Send(b, "OnLevelWasLoaded", level);
        }

        /// <summary>Brings Awake, OnEnable and OnDisable in line with the object's state; an inactive object's coroutines stop.</summary>
        internal static void Sync(GameObject go)
        {
            if (building || go.template || go.destroyed)
                return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                MonoBehaviour mb = b as MonoBehaviour;
                if (!b.awoken && go.activeInHierarchy)
                {
                    b.awoken = true;
                    if (mb != null)
                        Send(mb, "Awake");
                }
                bool on = b.ActiveAndEnabled;
                if (on != b.enabledSent)
                {
                    b.enabledSent = on;
                    if (mb != null)
                        Send(mb, on ? "OnEnable" : "OnDisable");
                }
                if (mb != null && !go.activeInHierarchy)
                    mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                Sync(child.gameObject);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Component c = (Component)o;
                Teardown(c);
                c.gameObject.components.Remove(c);
                return;
            }
            go.transform.Reparent(null);
            Teardown(go);
        }

        static void Teardown(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                Teardown(c);
            go.destroyed = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children.ToArray())
                Teardown(child.gameObject);
        }

        static void Teardown(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.enabledSent)
                    Send(mb, "OnDisable");
                if (mb.awoken)
                    Send(mb, "OnDestroy");
                mb.StopAllCoroutines();
            }
            c.destroyed = true;
        }

        /// <summary>Calls the message declared by the most derived type (any access); an exception is logged and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            MethodInfo m;
            if (!messages.TryGetValue((type, message), out m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[(type, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                // Any message whose method returns an IEnumerator is started as a coroutine here,
                // including Update and LateUpdate, which Unity refuses to run as coroutines.
                IEnumerator routine = m.Invoke(b, args) as IEnumerator;
                if (routine != null)
                    b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

        /// <summary>Copies the hierarchy of the original; references inside it point at the copy.</summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = Copy(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);
            root.name = source.name + "(Clone)";
            MakeLive(root);
            Sync(root);
            return map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.parent = go.transform;
            return go;
        }

        /// <summary>Public and [SerializeField] fields; private ones keep their constructor values.</summary>
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            if ((object)o != null)
                return map.TryGetValue(o, out copy) ? copy : o;
            IList list = value as IList;
            Type element = list == null ? null : value.GetType().IsArray ? value.GetType().GetElementType() : value.GetType().GetGenericArguments().FirstOrDefault();
            // A list or array whose elements are not engine objects is returned as is, so original
            // and copy share it, whereas Unity's serialization gives the copy its own list.
            if (element == null || !typeof(Object).IsAssignableFrom(element))
                return value;
            IList result = value is Array ? Array.CreateInstance(element, list.Count) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
            {
                if (result.IsFixedSize)
                    result[i] = Remap(list[i], map);
                else
                    result.Add(Remap(list[i], map));
            }
            return result;
        }

        /// <summary>Turns a template tree into scene objects (no messages yet).</summary>
        internal static void MakeLive(GameObject go)
        {
            go.template = false;
            scene.Add(go);
            foreach (Transform child in go.transform.children)
                MakeLive(child.gameObject);
        }
    }
}
