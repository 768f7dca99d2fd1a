// Stand-in for Unity's audio, camera, screen, application, prefs, art and scene loading
// (UnityEngine, UnityEngine.SceneManagement). No sound is made: each sound started is recorded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Every sound started, "clip" or "clip (volume)", for the host to print.</summary>
        public static readonly List<string> heard = new List<string>();

        [SerializeField] AudioClip clipField;
        public bool loop;
        public float volume = 1;
        [NonSerialized] bool playing;
        [NonSerialized] double clipStart, shotsEnd;

        /// <summary>Setting another clip stops the one that plays.</summary>
        public AudioClip clip
        {
            get => clipField;
            set
            {
                if (value != clipField) playing = false;
                clipField = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && !loop && Frame.now >= clipStart + clipField.length - 1e-6) playing = false;
                return playing || Frame.now < shotsEnd - 1e-6;
            }
        }

        public void Play()
        {
            if (clipField == null) return;
            playing = true;
            clipStart = Frame.now;
            Record(clipField);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            shotsEnd = Math.Max(shotsEnd, Frame.now + oneShot.length);
            Record(oneShot);
        }

        public void Stop()
        {
            playing = false;
            shotsEnd = 0;
        }

        void Record(AudioClip c) => heard.Add(volume == 1 ? c.name : FormattableString.Invariant($"{c.name} ({volume:0.##})"));
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(string name) => this.name = name;
    }

    /// <summary>Blank art: a name and a texture of the same name.</summary>
    public class Sprite : Object
    {
        public Texture2D texture;
        public Sprite(string name) { this.name = name; texture = new Texture2D(name); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The live camera tagged MainCamera.</summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float sx = (pos.x / Screen.width * 2 - 1) * tan * Screen.width / Screen.height, sy = (pos.y / Screen.height * 2 - 1) * tan;
            return new Ray(transform.position, transform.forward + transform.right * sx + transform.up * sy);
        }
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        /// <summary>The data folder beside "How To Play!.txt": the first folder up from the working
        /// folder or the program's folder that holds it.</summary>
        public static string dataPath
        {
            get
            {
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                        if (File.Exists(Path.Combine(dir.FullName, "How To Play!.txt")))
                            return Directory.CreateDirectory(Path.Combine(dir.FullName, "Program_Data")).FullName;
                return Path.Combine(Directory.GetCurrentDirectory(), "Program_Data");
            }
        }
    }

    /// <summary>Prefs kept in memory; Save writes PlayerPrefs.txt in the working folder, which the
    /// next run reads.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;
        static string saved;

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (string[] p in File.ReadAllLines(FileName).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        prefs[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => Prefs.Clear();
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => Prefs.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        /// <summary>Writes the file when the prefs differ from what was written last.</summary>
        public static void Save()
        {
            string text = string.Concat(Prefs.Select(p => string.Join("\t", p.Key, p.Value is int ? "int" : p.Value is float ? "float" : "string",
                Convert.ToString(p.Value, CultureInfo.InvariantCulture)) + "\n"));
            if (text != saved) File.WriteAllText(FileName, saved = text);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static string pending;

        /// <summary>The name of the scene that was loaded last. Not Unity API.</summary>
        public static string activeScene { get; internal set; }

        /// <summary>Registers the code that builds a scene, as the host's scene files would. Not Unity API.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Loads at the start of the next frame; the name matches regardless of case.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            if (!builders.TryGetValue(name, out Action build))
            {
                Console.Error.WriteLine($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Frame.Clear();
            activeScene = builders.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            Frame.Build(build);
        }
    }
}
