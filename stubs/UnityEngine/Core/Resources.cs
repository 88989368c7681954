// Stand-in for Unity's Resources: assets are plain JSON data files under Engine.ResourcesPath, one file per
// asset, named <Resources path>.json (e.g. Resources.Load("Units/Archer") reads Units/Archer.json).
// A loaded asset is cached: loading the same path again gives the same object.
//
// 1. A ScriptableObject (or other non-scene asset such as an AnimationClip or RuntimeAnimatorController):
//      {"type": "Full.Type.Name", "fields": { ... }}
//    The fields are read as JsonUtility reads them (SerializedFields.cs rules), except that a field of a
//    UnityEngine.Object type (or an array / List of them) takes a string: the Resources path of another asset,
//    loaded as that field's type; for a Component type, the component of that type on the prefab's root.
//    Awake and OnEnable are sent to a ScriptableObject after its fields are set.
// 2. A prefab (GameObject tree):
//      {"name": "Root", "active": true, "tag": "Untagged", "layer": 0,
//       "components": [{"type": "Full.Type.Name", "enabled": true, "fields": { ... }}],
//       "children": [ same shape ]}
//    ("active", "tag", "layer", "enabled", "fields", "components", "children" may be left out.)
//    A reference string "." names the prefab's root, "./A/B" the object at that path below the root (the
//    field's type picks the GameObject, its Transform or its component of that type); any other string is a
//    Resources path as above. A component entry of type UnityEngine.RectTransform (or Transform) sets the
//    node's transform properties: localPosition, localScale, localEulerAngles, anchoredPosition, sizeDelta,
//    anchorMin, anchorMax, pivot, e.g. {"type":"UnityEngine.RectTransform","fields":{"sizeDelta":{"x":200,"y":80}}}.
//    Unset references get children: a serialized field of type GameObject or of a concrete Component type,
//    declared in a game type (not in a stand-in of this assembly), not marked [Inject], that the file leaves
//    out and that is null after construction, gets a child object named after the field (an existing direct
//    child of that name is used if there is one) carrying that component; the new component's own fields
//    follow the same rule (a type already on the chain is not nested again).
//    The result is a template: not in the live scene (FindObjectOfType doesn't see it, no messages run on
//    it). Instantiate clones it into the scene.
// 3. Art and media need no file: loading a stand-in asset type (Sprite, Texture2D, Material, Shader, Font,
//    AudioClip, TMP_FontAsset, AnimationClip...) whose file is missing, or such a field's string, gives a
//    blank placeholder named after the path's last part. A missing file for any other type gives null and a
//    warning on stderr, as Unity returns null.
// Type names resolve across all loaded assemblies (full name; a simple class name if it is unique).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return AssetLoader.Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return AssetLoader.Load(path, typeof(T)) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in AssetLoader.LoadAll(path, typeof(T)))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }
    }

    internal static class AssetLoader
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Clear()
        {
            assets.Clear();
            types.Clear();
        }

        static string Normalize(string path)
        {
            path = (path ?? "").Replace('\\', '/').Trim().Trim('/');
            if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(0, path.Length - 5);
            }
            return path;
        }

        static string FileOf(string path)
        {
            return Path.Combine(Host.Engine.ResourcesPath, path + ".json");
        }

        static string LastPart(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        internal static Object Load(string path, Type type)
        {
            path = Normalize(path);
            Object asset = LoadAsset(path, type);
            return Convert(asset, type);
        }

        // The asset as the asked type: a prefab asked as a component type gives its root's component.
        static Object Convert(Object asset, Type type)
        {
            if (ReferenceEquals(asset, null) || type.IsInstanceOfType(asset))
            {
                return asset;
            }
            GameObject g = asset as GameObject;
            if (g != null && (typeof(Component).IsAssignableFrom(type) || type.IsInterface))
            {
                return g.GetComponent(type);
            }
            return null;
        }

        static Object LoadAsset(string path, Type type)
        {
            Object asset;
            if (assets.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = FileOf(path);
            if (File.Exists(file))
            {
                try
                {
                    return ReadFile(path, file);
                }
                catch (Exception e)
                {
                    assets.Remove(path);
                    CoreLog.Error("Resources: cannot read " + file + ": " + e.Message);
                    return null;
                }
            }
            if (IsPlaceholderType(type))
            {
                string key = path + "|" + type.FullName;
                if (!assets.TryGetValue(key, out asset))
                {
                    asset = typeof(ScriptableObject).IsAssignableFrom(type)
                        ? ScriptableObject.NewUninitialized(type)
                        : (Object)Activator.CreateInstance(type, true);
                    asset.name = LastPart(path);
                    assets[key] = asset;
                }
                return asset;
            }
            CoreLog.Warning("Resources.Load: no data file " + file + " for " + type.Name);
            return null;
        }

        // Art, media and other stand-in asset types need no data file.
        static bool IsPlaceholderType(Type type)
        {
            return typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && !type.IsAbstract
                && SerializedFields.IsStandIn(type) && !typeof(Component).IsAssignableFrom(type)
                && type != typeof(GameObject) && type != typeof(ScriptableObject);
        }

        internal static List<Object> LoadAll(string folder, Type type)
        {
            List<Object> result = new List<Object>();
            folder = Normalize(folder);
            string root = Host.Engine.ResourcesPath;
            string dir = folder.Length == 0 ? root : Path.Combine(root, folder);
            if (!Directory.Exists(dir))
            {
                return result;
            }
            List<string> files = new List<string>(Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                Object o = Load(relative, type);
                if (!ReferenceEquals(o, null))
                {
                    result.Add(o);
                }
            }
            return result;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                found = a.GetType(name, false);
                if (found != null)
                {
                    break;
                }
            }
            if (found == null)
            {
                List<Type> matches = new List<Type>();
                foreach (Assembly a in assemblies)
                {
                    Type[] all;
                    try
                    {
                        all = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        all = e.Types;
                    }
                    foreach (Type t in all)
                    {
                        if (t != null && t.Name == name && typeof(Object).IsAssignableFrom(t))
                        {
                            matches.Add(t);
                        }
                    }
                }
                found = matches.Count == 1 ? matches[0] : null;
            }
            if (found == null)
            {
                throw new ArgumentException("unknown type '" + name + "'");
            }
            types[name] = found;
            return found;
        }

        // ---- reading a file ----

        static Object ReadFile(string path, string file)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement root = doc.RootElement;
                JsonElement typeName;
                if (root.TryGetProperty("type", out typeName) && !root.TryGetProperty("components", out _))
                {
                    return ReadAsset(path, FindType(typeName.GetString()), root);
                }
                return ReadPrefab(path, root);
            }
        }

        static Object ReadAsset(string path, Type type, JsonElement root)
        {
            ScriptableObject so = null;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                so = ScriptableObject.NewUninitialized(type);
                SerializedFields.FillDefaults(so, 0);
                asset = so;
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = LastPart(path);
            assets[path] = asset;
            JsonElement fields;
            if (root.TryGetProperty("fields", out fields) && fields.ValueKind == JsonValueKind.Object)
            {
                JsonFields.ReadInto(asset, fields, ResolvePath, 0);
            }
            if (so != null)
            {
                int templateMode = SceneRegistry.TemplateMode;
                SceneRegistry.TemplateMode = 0;
                try
                {
                    SceneRegistry.OnScriptableObjectReady(so);
                }
                finally
                {
                    SceneRegistry.TemplateMode = templateMode;
                }
            }
            return asset;
        }

        static Object ResolvePath(JsonElement value, Type type)
        {
            if (value.ValueKind != JsonValueKind.String)
            {
                return null;
            }
            string path = value.GetString();
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            return Load(path, type);
        }

        // ---- prefabs ----

        sealed class PendingFields
        {
            internal Component component;
            internal JsonElement fields;
        }

        static Object ReadPrefab(string path, JsonElement json)
        {
            List<PendingFields> pending = new List<PendingFields>();
            GameObject root;
            SceneRegistry.TemplateMode++;
            try
            {
                root = BuildNode(json, pending);
                assets[path] = root;
                ObjectResolver resolver = (value, type) => ResolveInPrefab(root, value, type);
                foreach (PendingFields p in pending)
                {
                    if (p.fields.ValueKind == JsonValueKind.Object)
                    {
                        JsonFields.ReadInto(p.component, p.fields, resolver, 0);
                    }
                }
                foreach (PendingFields p in pending)
                {
                    FillUnset(p.component, p.fields, new List<Type>());
                }
            }
            finally
            {
                SceneRegistry.TemplateMode--;
            }
            return root;
        }

        static GameObject BuildNode(JsonElement json, List<PendingFields> pending)
        {
            JsonElement e;
            string name = json.TryGetProperty("name", out e) ? e.GetString() : "GameObject";
            GameObject g = new GameObject(name);
            if (json.TryGetProperty("active", out e))
            {
                g.SetActiveSilently(e.GetBoolean());
            }
            if (json.TryGetProperty("tag", out e))
            {
                g.tag = e.GetString();
            }
            if (json.TryGetProperty("layer", out e))
            {
                g.layer = e.GetInt32();
            }
            if (json.TryGetProperty("components", out e))
            {
                foreach (JsonElement entry in e.EnumerateArray())
                {
                    Type type = FindType(entry.GetProperty("type").GetString());
                    Component c = g.AddComponentSilently(type);
                    JsonElement value;
                    Behaviour b = c as Behaviour;
                    if (b != null && entry.TryGetProperty("enabled", out value))
                    {
                        b.SetEnabledSilently(value.GetBoolean());
                    }
                    if (entry.TryGetProperty("fields", out value) && value.ValueKind == JsonValueKind.Object)
                    {
                        pending.Add(new PendingFields { component = c, fields = value });
                    }
                    else if (!(c is Transform))
                    {
                        pending.Add(new PendingFields { component = c });
                    }
                }
            }
            if (json.TryGetProperty("children", out e))
            {
                foreach (JsonElement child in e.EnumerateArray())
                {
                    BuildNode(child, pending).rectTransform.AttachSilently(g.rectTransform);
                }
            }
            return g;
        }

        static Object ResolveInPrefab(GameObject root, JsonElement value, Type type)
        {
            if (value.ValueKind != JsonValueKind.String)
            {
                return null;
            }
            string path = value.GetString();
            if (path == "." || path.StartsWith("./"))
            {
                Transform node = path == "." ? root.transform : root.transform.Find(path.Substring(2));
                if (node == null)
                {
                    CoreLog.Warning("prefab '" + root.name + "': no object at '" + path + "'");
                    return null;
                }
                return FromNode(node.gameObject, type);
            }
            return ResolvePath(value, type);
        }

        static Object FromNode(GameObject node, Type type)
        {
            if (type.IsInstanceOfType(node))
            {
                return node;
            }
            return node.GetComponent(type);
        }

        // The DESIGN rule: unset GameObject / Component fields of game types get a child named after the field.
        static void FillUnset(Component c, JsonElement fieldsJson, List<Type> chain)
        {
            Type type = c.GetType();
            if (SerializedFields.IsStandIn(type) || chain.Contains(type) || chain.Count > 8)
            {
                return;
            }
            chain.Add(type);
            foreach (FieldInfo f in SerializedFields.Of(type))
            {
                Type ft = f.FieldType;
                bool isGameObject = ft == typeof(GameObject);
                bool isComponent = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract;
                if (!isGameObject && !isComponent)
                {
                    continue;
                }
                if (SerializedFields.IsStandIn(f.DeclaringType) || SerializedFields.HasAttribute(f, "Inject"))
                {
                    continue;
                }
                if (fieldsJson.ValueKind == JsonValueKind.Object && fieldsJson.TryGetProperty(f.Name, out _))
                {
                    continue;
                }
                if (!ReferenceEquals(f.GetValue(c), null))
                {
                    continue;
                }
                Transform existing = null;
                foreach (Transform child in c.transform.children)
                {
                    if (child.name == f.Name)
                    {
                        existing = child;
                        break;
                    }
                }
                GameObject node = existing != null ? existing.gameObject : new GameObject(f.Name);
                if (existing == null)
                {
                    node.rectTransform.AttachSilently(c.transform);
                }
                Object value = node;
                if (isComponent)
                {
                    Component added = node.GetComponent(ft);
                    if (added == null)
                    {
                        try
                        {
                            added = node.AddComponentSilently(ft);
                        }
                        catch (Exception e)
                        {
                            CoreLog.Warning("prefab: cannot add " + ft.Name + " for field " + f.Name + ": " + e.Message);
                            continue;
                        }
                        FillUnset(added, default(JsonElement), chain);
                    }
                    value = added;
                }
                f.SetValue(c, value);
            }
            chain.Remove(type);
        }
    }
}
