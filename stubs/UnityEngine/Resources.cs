// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset: assets loaded from the "Resources" folder
// beside the running assembly (text files as TextAsset, sound files as AudioClip).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }

        /// <summary>
        /// Unity gives the file's raw bytes. Here the text, already decoded by File.ReadAllText, is
        /// encoded again as UTF-8, so binary content need not come back unchanged.
        /// </summary>
        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(text); }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".json", ".tsv", ".csv", ".bytes", ".xml" };
        static readonly string[] soundExtensions = { ".wav", ".ogg", ".mp3" };
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void ResetState()
        {
            loaded.Clear();
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        // The same object for the same path and type; null when no file of a fitting kind is there.
        public static Object Load(string path, System.Type type)
        {
            string key = type.FullName + ":" + path;
            if (loaded.TryGetValue(key, out Object cached) && cached != null)
            {
                return cached;
            }
            string file = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                file = Find(path, textExtensions);
            }
            if (file == null && type.IsAssignableFrom(typeof(AudioClip)))
            {
                file = Find(path, soundExtensions);
            }
            if (file == null)
            {
                return null;
            }
            Object result;
            if (System.Array.IndexOf(soundExtensions, Path.GetExtension(file).ToLowerInvariant()) >= 0)
            {
                result = LoadClip(file);
            }
            else
            {
                result = new TextAsset(File.ReadAllText(file));
            }
            result.name = Path.GetFileNameWithoutExtension(file);
            loaded[key] = result;
            return result;
        }

        static string Find(string path, string[] extensions)
        {
            string full = Path.Combine(System.AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string stem = Path.GetFileName(full);
            foreach (string ext in extensions)
            {
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (string.Equals(Path.GetFileName(f), stem + ext, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return f;
                    }
                }
            }
            return null;
        }

        // A clip with the length a WAV header gives; other formats (or a blank placeholder) give no length.
        static AudioClip LoadClip(string file)
        {
            int samples = 0, channels = 0, rate = 0;
            byte[] data = File.ReadAllBytes(file);
            if (data.Length >= 44 && System.Text.Encoding.ASCII.GetString(data, 0, 4) == "RIFF")
            {
                int blockAlign = 0;
                for (int i = 12; i + 8 <= data.Length;)
                {
                    string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
                    int size = System.BitConverter.ToInt32(data, i + 4);
                    if (id == "fmt " && i + 22 <= data.Length)
                    {
                        channels = System.BitConverter.ToInt16(data, i + 10);
                        rate = System.BitConverter.ToInt32(data, i + 12);
                        blockAlign = System.BitConverter.ToInt16(data, i + 20);
                    }
                    else if (id == "data" && blockAlign > 0)
                    {
                        samples = size / blockAlign;
                        break;
                    }
                    i += 8 + size + (size & 1);
                    if (size < 0)
                    {
                        break;
                    }
                }
            }
            return AudioClip.Create(Path.GetFileNameWithoutExtension(file), samples, channels, rate, false);
        }
    }
}
