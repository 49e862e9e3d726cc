/*
 * Stand-in for the game engine's platform services (UnityEngine): time, input (touches and keys
 * that the host sets for one frame), the screen, the application (scene loading through
 * EngineHost, opened addresses kept and printed, the persistent data folder the host points at),
 * PlayerPrefs kept in a file in that folder, Debug printing to the console, and WWW, which sends a
 * real HTTP GET.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public enum KeyCode { Escape }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 deltaPosition;
        public float deltaTime;
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>The touches of the next frame.</summary>
        public static void SetTouches(params Touch[] frameTouches) => touches = frameTouches;

        /// <summary>A key pressed in the next frame.</summary>
        public static void SetKeyDown(KeyCode key) => keysDown.Add(key);

        internal static void EndFrame()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static float dpi = 96;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string persistentDataPath = Path.GetTempPath();
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor => false;
        public static string loadedLevelName { get; internal set; }
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>Opens the scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => EngineHost.pendingScene = name;

        /// <summary>
        /// The address is printed and kept in openedURLs, not opened. Unity hands it to the system,
        /// for example to a browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
            openedURLs.Add(url);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.txt");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : 0f;
        public static string GetString(string key) => Prefs.TryGetValue(key, out var v) ? v : "";
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetString(string key, string value) => Set(key, value);

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        /// <summary>
        /// This does nothing. Unity's Debug.Break pauses play mode in the editor.
        /// </summary>
        public static void Break() { }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task sending;
        public string error { get; private set; }
        public string text { get; private set; }
        public bool isDone => sending.IsCompleted;

        public WWW(string url) => sending = Send(url);

        async Task Send(string url)
        {
            try
            {
                using (var response = await client.GetAsync(url))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        // No interface element is ever under a touch here.
        public bool IsPointerOverGameObject(int pointerId) => false;
    }
}
