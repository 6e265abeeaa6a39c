// Stand-in for Unity's UnityEngine (not the real engine): Application, Debug, Resources, TextAsset and WWW (local files only).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, Android, IPhonePlayer }

    public enum SystemLanguage { English }

    public class Application
    {
        /// <summary>WindowsEditor unless set (stand-in setter).</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsEditor;
        /// <summary>Always English.</summary>
        public static SystemLanguage systemLanguage { get; } = SystemLanguage.English;
        /// <summary>
        /// This value is only stored, and the frame loop shown here does not read it; in Unity it
        /// caps the player's frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>$PERSISTENT_DATA_PATH, else &lt;app folder&gt;/PersistentData; created if missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
    }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Debug
    {
        sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        public static ILogger unityLogger { get; } = new Logger();
        /// <summary>
        /// Output goes to standard output with a level prefix and no stack trace; Unity sends it to
        /// its console and log file.
        /// </summary>
        static void Write(string prefix, object message) { if (unityLogger.logEnabled) Console.Out.WriteLine(prefix + message); }
        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public sealed class Resources
    {
        /// <summary>&lt;app folder&gt;/Resources/&lt;path&gt;.json (or .txt) as a TextAsset; null if missing.</summary>
        public static Object Load(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
            {
                string f = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(f)) return new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    /// <summary>Reads file:// URLs at once; a coroutine yielding it resumes next frame.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            // Any other URL is read as a plain file path, with no network access, unlike Unity's
            // WWW, which also downloads over HTTP.
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
            texture = new Texture2D(2, 2) { name = Path.GetFileName(path), bytes = File.ReadAllBytes(path) };
        }
        public bool isDone => true;
        public string error { get; }
        public Texture2D texture { get; }
    }
}
