// Stand-in for Unity's static services: Application, Time, Debug, Resources, Screen, SystemInfo, QualitySettings, RenderSettings, LayerMask, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        /// <summary>Set by Quit, for the host.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Fixed to Android in this stub, unlike Unity, which reports the platform actually
        /// running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadLevel(int index) { Host.pendingLevel = index; }

        public static void Quit()
        {
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Write(message); }

        /// <summary>
        /// Writes exactly as Log does; Unity logs this at error severity.
        /// </summary>
        public static void LogError(object message) { Write(message); }

        static void Write(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            Console.WriteLine(line);
            Host.Log.Add(line);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        internal TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>The live scene objects of type T, inactive ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Host.scene.Cast<Object>().Concat(Host.scene.SelectMany(go => go.components)).OfType<T>().ToArray();
        }

        /// <summary>A TextAsset from `Resources/&lt;path&gt;.txt` beside the program; null when missing.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Only a .txt file becomes a TextAsset, so any T that a TextAsset is not gives null,
            // unlike Unity, which loads other asset types.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T : null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 here, unlike Unity, which reports the actual screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
        public static string deviceName { get { return "Host"; } }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index) { level = index; }

        public static int GetQualityLevel() { return level; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f);
    }

    public static class LayerMask
    {
        /// <summary>
        /// Knows only these three names; Unity reads the project's layers, so another defined layer
        /// gives -1 only in this stub.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "UI": return 5;
                case "EZGUI": return 8;
                default: return -1;
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        /// <summary>Every DrawWireCube call, with the colour it was drawn in.</summary>
        public static readonly List<(Color color, Vector3 center, Vector3 size)> Drawn = new List<(Color, Vector3, Vector3)>();

        public static void DrawWireCube(Vector3 center, Vector3 size) { Drawn.Add((color, center, size)); }
    }
}
