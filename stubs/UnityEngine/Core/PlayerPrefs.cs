// Stand-in for Unity's PlayerPrefs: int, float and string values by key, kept in
// <Application.persistentDataPath>/PlayerPrefs.json ({"ints":{},"floats":{},"strings":{}}), read on first
// use, written by Save (and by Engine.Quit). A key holds one value; reading it as another type gives the default.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    Load();
                }
                return values;
            }
        }

        static void Load()
        {
            string path = FilePath;
            if (!File.Exists(path))
            {
                return;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement section;
                    if (doc.RootElement.TryGetProperty("ints", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetInt32();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("floats", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            // This stub reads and writes floats but has no SetFloat or GetFloat,
                            // which Unity's PlayerPrefs provides.
                            values[p.Name] = p.Value.GetSingle();
                        }
                    }
                    if (doc.RootElement.TryGetProperty("strings", out section))
                    {
                        foreach (JsonProperty p in section.EnumerateObject())
                        {
                            values[p.Name] = p.Value.GetString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CoreLog.Error("PlayerPrefs: cannot read " + path + ": " + e.Message);
            }
        }

        public static void Save()
        {
            if (values == null)
            {
                return;
            }
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    WriteSection<int>(w, "ints");
                    WriteSection<float>(w, "floats");
                    WriteSection<string>(w, "strings");
                    w.WriteEndObject();
                }
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        static void WriteSection<T>(Utf8JsonWriter w, string section)
        {
            w.WriteStartObject(section);
            foreach (KeyValuePair<string, object> p in values)
            {
                if (p.Value is int && typeof(T) == typeof(int))
                {
                    w.WriteNumber(p.Key, (int)p.Value);
                }
                else if (p.Value is float && typeof(T) == typeof(float))
                {
                    float f = (float)p.Value;
                    w.WriteNumber(p.Key, float.IsNaN(f) || float.IsInfinity(f) ? 0f : f);
                }
                else if (p.Value is string && typeof(T) == typeof(string))
                {
                    w.WriteString(p.Key, (string)p.Value);
                }
            }
            w.WriteEndObject();
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
        }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        // Forgets the loaded values (Engine.Reset); the next use reads the file again.
        internal static void ClearCache()
        {
            values = null;
        }
    }
}
