// A plain stand-in for the Unity engine: time, application, screen, input, saved preferences,
// logging, scenes and attributes. There is no browser, editor or store: what would go to them is
// printed or does nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float frameTime)
        {
            deltaTime = frameTime * timeScale;
            time += deltaTime;
            realtimeSinceStartup += frameTime;
            frameCount++;
        }

        internal static void Reset()
        {
            timeScale = 1;
            deltaTime = time = realtimeSinceStartup = 0;
            frameCount = 0;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isMobilePlatform { get; set; }
        public static bool isEditor { get; set; }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
        public static void ExternalEval(string script) => Console.WriteLine("ExternalEval: " + script);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, whatever the display, where Unity reports the real
        /// screen or window size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members are numbered from 0 in order here, unlike Unity, where each key code has
        /// its own value (Space is 32), so casts to or from int differ.
        /// </summary>
        None, Space, Return, Escape, UpArrow, DownArrow, RightArrow, LeftArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly List<(object what, Action apply)> queue = new List<(object, Action)>();
        static bool mouseDown;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool anyKeyDown => down.Count > 0 || mouseDown;
        /// <summary>
        /// Only button 0 can ever be down in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        // The host's input, taken at the start of the next frame; a second event of the same key,
        // mouse or finger waits for the frame after.
        public static void Press(KeyCode key) => queue.Add((key, () => down.Add(key)));
        public static void Release(KeyCode key) => queue.Add((key, () => up.Add(key)));
        public static void Click(float x, float y) => queue.Add(("mouse", () => { mouseDown = true; mousePosition = new Vector3(x, y); }));
        public static void TouchDown(float x, float y) => queue.Add(("touch", () => touches.Add(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) })));
        public static void TouchUp() => queue.Add(("touch", () => { if (touches.Count > 0) touches[0] = new Touch { phase = TouchPhase.Ended, position = touches[0].position }; }));

        internal static void BeginFrame()
        {
            var seen = new HashSet<object>();
            while (queue.Count > 0 && seen.Add(queue[0].what))
            {
                queue[0].apply();
                queue.RemoveAt(0);
            }
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            mouseDown = false;
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
                touches[i] = new Touch { phase = TouchPhase.Stationary, position = touches[i].position };
        }

        internal static void Reset()
        {
            queue.Clear();
            touches.Clear();
            EndFrame();
        }
    }

    // Saved to the file that the setting PLAYERPREFS names (playerprefs.txt by default), and read
    // back from it at the next start.
    public static class PlayerPrefs
    {
        static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
        /// <summary>
        /// Only ints are kept here, and only Save writes them out; Unity also stores floats and
        /// strings and writes changed preferences on quitting as well.
        /// </summary>
        static Dictionary<string, int> data;

        public static string path
        {
            get => file;
            set { file = value; data = null; }
        }

        static Dictionary<string, int> Data => data ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void Save() => File.WriteAllLines(file, Data.Select(p => p.Key + "=" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Resources
    {
        /// <summary>
        /// Does nothing and returns nothing here; Unity frees unreferenced assets and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    // Gizmos are drawn only in the editor, and there is none here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class SerializeField : Attribute { }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene changes at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
