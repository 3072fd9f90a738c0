// Stand-in for Unity's Input: the getters the game reads, and setters through which the host plays the devices
// (keys, sticks, controllers, and mouse button 0 as the finger on the touch screen).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>(), buttonsBefore = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static string[] joysticks = new string[0];

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }

        /// <summary>Down now and not at the end of the previous frame.</summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

        /// <summary>Held down by the host; a tap goes to the button itself and presses none.</summary>
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }

        /// <summary>Released now and down at the end of the previous frame.</summary>
        public static bool GetMouseButtonUp(int button) { return !buttons.Contains(button) && buttonsBefore.Contains(button); }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        public static void SetJoystickNames(params string[] names) { joysticks = (string[])names.Clone(); }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
                buttons.Add(button);
            else
                buttons.Remove(button);
        }

        internal static void EndFrame()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            buttonsBefore.Clear();
            buttonsBefore.UnionWith(buttons);
        }

        internal static void Reset()
        {
            keys.Clear();
            buttons.Clear();
            EndFrame();
            axes.Clear();
            joysticks = new string[0];
        }
    }
}
