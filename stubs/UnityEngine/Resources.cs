// Stand-in for Unity's Resources, JsonUtility and PlayerPrefs. Resources gives the assets that the
// host registered by path, and a TextAsset from the file Resources/<path>.json beside the program.
// JsonUtility goes through System.Text.Json with public fields. PlayerPrefs is kept in a file
// beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                return File.Exists(file) ? (T)(Object)new TextAsset(File.ReadAllText(file)) : null;
            }
            return Engine.assets.TryGetValue(path, out Object asset) ? asset as T : null;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load<T>(path));
        }

        /// <summary>
        /// The registered assets are made in code and stay; there is nothing to unload.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, string> prefs;

        private static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        private static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static string GetString(string key) => Prefs.TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        private static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }
}
