// Stand-in for Unity's runtime services: Input and Screen (set by the host), Time, Debug, Application,
// PlayerPrefs (in memory), Resources, WWW (a real synchronous HTTP request), audio that prints what plays,
// GUITexture, Gizmos, and the attributes and enums the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public enum KeyCode { Escape }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum ScreenOrientation { LandscapeLeft }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>Mouse and keys; the host sets them, and Down/Up hold for one frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool held, down, up;
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static void SetMouseButton(bool pressed)
        {
            if (pressed && !held) down = true;
            if (!pressed && held) up = true;
            held = pressed;
        }

        public static void PressKey(KeyCode key) { keys.Add(key); }
        /// <summary>
        /// Only button 0 ever reports here, whereas Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        internal static void EndFrame() { down = up = false; keys.Clear(); }
        internal static void Clear() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width = 760;
        public static int height = 600;
        public static ScreenOrientation orientation;
    }

    public static class Time
    {
        public const float step = 0.02f;
        public static float time { get { return Engine.frame * step; } }
        /// <summary>
        /// This is a fixed 0.02 seconds on every frame, whereas Unity's deltaTime is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime { get { return step; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message); }
    }

    public static class Application
    {
        /// <summary>
        /// This is always true here, whereas in Unity it is false while the editor is not in play
        /// mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>The Assets folder: the first one found from the working folder or the program's folder upward.</summary>
        public static string dataPath
        {
            get
            {
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets");
                return "Assets";
            }
        }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        /// <summary>
        /// This prints the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        /// <summary>
        /// Save does nothing here and the values live only in memory, whereas Unity writes
        /// PlayerPrefs to disk.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object { }

    public static class Resources
    {
        /// <summary>An asset registered by that name, else Assets/Resources/path.txt as a TextAsset, else null.</summary>
        public static Object Load(string path)
        {
            Object asset = Engine.assets.LastOrDefault(a => a.name == path && !a.destroyed);
            if (asset != null) return asset;
            string file = Path.Combine(Application.dataPath, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static void UnloadUnusedAssets() { }
    }

    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    /// <summary>Makes its request when constructed; text is the body, or empty with error set on failure.</summary>
    public class WWW
    {
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        public string text = "";
        public string error;

        public WWW(string url) : this(url, null) { }

        /// <summary>
        /// The request runs to completion inside the constructor and blocks the caller, whereas
        /// Unity's WWW downloads in the background and reports progress through isDone.
        /// </summary>
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                HttpResponseMessage response = client.Send(request);
                string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                if (response.IsSuccessStatusCode) text = body;
                else error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
            if (error != null) Console.WriteLine("www: " + url + " failed: " + error);
        }

        public AudioClip GetAudioClip(bool threeD, bool stream) { return new AudioClip { name = url, isReadyToPlay = error == null }; }
    }

    public class AudioClip : Object
    {
        public float length = 1;
        public bool isReadyToPlay = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// This prints the clip name instead of playing sound as Unity does.
        /// </summary>
        public void Play() { Console.WriteLine("audio: " + clip.name); }
        public void PlayOneShot(AudioClip clip) { Console.WriteLine("audio: " + clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class GUITexture : Behaviour
    {
        public Color color;
        public Rect pixelInset;
        public Texture texture;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
