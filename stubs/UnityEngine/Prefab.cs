// Stand-in for Unity's prefab and scene assets: builds an object for a component type, its component and GameObject fields filled with children named after them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Prefab
    {
        /// <summary>A live object named `name ?? typeof(T).Name`.</summary>
        public static T Create<T>(string name = null) where T : Component { return (T)Make(typeof(T), name ?? typeof(T).Name, false); }

        /// <summary>An inert template (prefab asset): no messages until Instantiate'd.</summary>
        public static T Template<T>(string name = null) where T : Component { return (T)Make(typeof(T), name ?? typeof(T).Name, true); }

        public static GameObject Create(string name) { return new GameObject(name); }

        public static GameObject Template(string name) { return new GameObject(name, true); }

        static Component Make(Type type, string name, bool template)
        {
            GameObject go = new GameObject(name, true);
            Component c = Fill(go, type, new List<Type>());
            if (!template)
            {
                Host.MakeLive(go);
                Host.Sync(go);
            }
            return c;
        }

        /// <summary>
        /// Adds the component and fills its null public fields: a Component or GameObject field gets a child named after
        /// the field (`p_X` gets an unparented template named X instead); arrays and lists are made empty for the host.
        /// </summary>
        static Component Fill(GameObject go, Type type, List<Type> path)
        {
            Component c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            if (path.Contains(type))
                return c;
            path.Add(type);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type ft = f.FieldType;
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null)
                    continue;
                if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    continue;
                }
                if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft))
                    continue;
                bool prefab = f.Name.StartsWith("p_");
                GameObject child = new GameObject(prefab ? f.Name.Substring(2) : f.Name, true);
                if (!prefab)
                    child.transform.parent = go.transform;
                f.SetValue(c, ft == typeof(GameObject) ? child : (object)Fill(child, ft, path));
            }
            path.Remove(type);
            return c;
        }
    }
}
