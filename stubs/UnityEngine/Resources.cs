// Stand-in for Unity's assets (Unity is a whole engine and is not rebuilt here): Resources.Load reads the
// Resources folder beside the build (prefabs in a plain text format, blank PNG and WAV placeholders, text
// assets), Instantiate copies object trees the way Unity's serializer does, and JsonUtility reads JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        /// <summary>Null when no file fits, as in Unity.</summary>
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + (type == typeof(Sprite) ? "sprite" : "");
            if (cache.TryGetValue(key, out Object cached) && cached != null) return cached;
            string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(root, path)))
                ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(root, path)), Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null) return null;
            string name = Path.GetFileName(path);
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".prefab": asset = Prefabs.Parse(name, File.ReadAllLines(file)); break;
                case ".png":
                    byte[] png = File.ReadAllBytes(file);
                    // The texture keeps only the width and height read from the PNG header, with
                    // no pixel data, whereas a texture Unity imports holds the image itself.
                    var texture = new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) { name = name };
                    asset = type == typeof(Sprite) ? new Sprite { name = name, texture = texture } : (Object)texture;
                    break;
                // The clip carries only its name, no samples or length, unlike a clip Unity
                // imports from the file.
                case ".wav": asset = new AudioClip { name = name }; break;
                default: asset = new TextAsset(File.ReadAllText(file)) { name = name }; break;
            }
            if (!type.IsInstanceOfType(asset)) return null;
            return cache[key] = asset;
        }

        private static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }

    /// <summary>Reads prefab files and copies object trees.</summary>
    internal static class Prefabs
    {
        private static Dictionary<string, Type> componentTypes;

        /// <summary>
        /// One object a line, two spaces of indent per depth; a line starting with '+' is a component of the
        /// object one level up: "+Type field=value ...". Object lines: "Name pos=x,y active=false layer=Name".
        /// </summary>
        internal static GameObject Parse(string name, string[] lines)
        {
            var stack = new List<GameObject>();
            var deferred = new List<Action<GameObject>>();
            foreach (string raw in lines)
            {
                string line = raw.TrimEnd();
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                int depth = (line.Length - line.TrimStart().Length) / 2;
                List<string> words = Split(line.Trim());
                if (words[0].StartsWith("+"))
                {
                    GameObject owner = stack[depth - 1];
                    Type type = ComponentType(words[0].Substring(1));
                    Component c = owner.GetComponent(type) is Transform t && type == typeof(Transform) ? t : owner.Attach((Component)Activator.CreateInstance(type, true));
                    foreach (string word in words.Skip(1))
                    {
                        string member = word.Substring(0, word.IndexOf('=')), value = word.Substring(word.IndexOf('=') + 1);
                        deferred.Add(prefabRoot => Set(c, member, value, prefabRoot));
                    }
                    continue;
                }
                var go = new GameObject(words[0], true);
                if (depth > 0) go.transform.SetParent(stack[depth - 1].transform, false);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (string word in words.Skip(1))
                {
                    string key = word.Substring(0, word.IndexOf('=')), value = word.Substring(word.IndexOf('=') + 1);
                    switch (key)
                    {
                        case "pos": go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3), null); break;
                        case "active": go.active = bool.Parse(value); break;
                        case "layer": go.layer = LayerMask.NameToLayer(value); break;
                    }
                }
            }
            stack[0].name = name;
            deferred.ForEach(set => set(stack[0]));
            return stack[0];
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new System.Text.StringBuilder();
            bool quoted = false;
            foreach (char ch in line + " ")
            {
                if (ch == '"') quoted = !quoted;
                else if (ch == ' ' && !quoted)
                {
                    if (word.Length > 0) words.Add(word.ToString());
                    word.Clear();
                }
                else word.Append(ch);
            }
            return words;
        }

        private static Type ComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    foreach (Type t in a.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t)))
                        componentTypes[t.Name] = t;
            }
            if (!componentTypes.TryGetValue(name, out Type type))
            {
                componentTypes = null;
                throw new InvalidDataException("No component type " + name);
            }
            return type;
        }

        private static void Set(Component c, string member, string value, GameObject prefabRoot)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(member, flags);
                if (f != null)
                {
                    f.SetValue(c, Convert(value, f.FieldType, prefabRoot));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, flags);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Convert(value, p.PropertyType, prefabRoot));
                    return;
                }
            }
            throw new InvalidDataException(c.GetType().Name + " has no member " + member);
        }

        private static object Convert(string value, Type type, GameObject prefabRoot)
        {
            float[] n = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color)
                ? value.Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).ToArray()
                : null;
            if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform t = value == "." ? prefabRoot.transform : prefabRoot.transform.Find(value);
                if (t == null) throw new InvalidDataException("No object " + value + " in prefab " + prefabRoot.name);
                return type == typeof(GameObject) ? t.gameObject : (object)t.gameObject.GetComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type)) return Resources.Load(value, type);
            Type item = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
            if (item != null && type != typeof(string))
            {
                return List(type, item, value.Split(',').Select(s => Convert(s, item, prefabRoot)).ToArray());
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>An array or List of the given items.</summary>
        internal static IList List(Type type, Type item, object[] items)
        {
            IList list = type.IsArray ? Array.CreateInstance(item, items.Length) : (IList)Activator.CreateInstance(type);
            for (int i = 0; i < items.Length; i++)
                if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
        }

        /// <summary>Copies a tree with its components' serialized fields; references inside it point at the copies.</summary>
        internal static GameObject Clone(GameObject source)
        {
            var map = new Dictionary<object, object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            foreach (GameObject g in GameObject.Tree(copy))
            {
                g.isAsset = false;
                PlayerLoop.live.Add(g);
            }
            copy.active = false;
            copy.SetActive(source.active);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name, true) { active = source.active, layer = source.layer };
            map[source] = go;
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component copy = c is Transform ? go.transform : go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in source.transform.children.Where(t => !t.destroyed))
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                childCopy.transform.parentTransform = go.transform;
                go.transform.children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static bool Serializable(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System")
            || (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0]);

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case IList list when value.GetType().IsArray || value.GetType().IsGenericType:
                    Type type = value.GetType();
                    return List(type, type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0], list.Cast<object>().Select(v => CopyValue(v, map)).ToArray());
            }
            if (value.GetType().IsValueType) return value;
            object clone = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, clone, value.GetType(), map);
            return clone;
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }

        public string text { get; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with the asked name, even when no such shader exists; Unity
        /// returns null then.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(Shader shader) { name = shader?.name; }
    }

    public class AudioClip : Object { }

    /// <summary>Plays nothing: it prints what it would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even for a clip that would have ended; in Unity it
            // turns false when a non-looping clip finishes.
            isPlaying = true;
            Debug.Log("music " + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Debug.Log("music stop");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip) => Debug.Log("tone " + clip?.name);
    }

    /// <summary>Unity's JsonUtility rules: public and [SerializeField] fields, enums as numbers, an object at the top.</summary>
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)Read(JsonDocument.Parse(json).RootElement, typeof(T));

        private static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (type.IsEnum) return Enum.ToObject(type, e.GetInt32());
            if (type.IsPrimitive) return System.Convert.ChangeType(e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False ? (object)e.GetBoolean() : e.GetDouble(), type);
            if (e.ValueKind == JsonValueKind.Array)
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                return Prefabs.List(type, item, e.EnumerateArray().Select(x => Read(x, item)).ToArray());
            }
            object obj = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null && (f.IsPublic || f.IsDefined(typeof(SerializeField)))) f.SetValue(obj, Read(p.Value, f.FieldType));
            }
            return obj;
        }
    }
}
