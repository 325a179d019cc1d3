// Stand-in for Unity's Resources: views are built from res/<path>.txt (format in README.md, "Views"); loaded prefabs stay templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static string root;

        private static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static string Root()
        {
            // The first folder named res found walking up from the program's directory is used,
            // whereas Unity gathers every folder named Resources in the project.
            if (root != null) return root;
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "res"))) return root = Path.Combine(d.FullName, "res");
            return root = Path.Combine(AppContext.BaseDirectory, "res");
        }

        internal static void ClearCache() => _cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            bool view = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = (view ? "view:" : type.Name + ":") + path;
            if (!_cache.TryGetValue(key, out Object obj) || !obj)
            {
                // A text file is loaded as a built view (GameObject) wherever a GameObject,
                // Component or plain Object is asked for, and as a TextAsset only when no view
                // file exists and plain Object was asked for; Unity returns whatever asset is
                // stored at the path.
                obj = view ? LoadView(path) ?? (type == typeof(Object) ? LoadAsset(path, typeof(TextAsset)) : null) : LoadAsset(path, type);
                if (obj == null) return null;
                _cache[key] = obj;
            }
            return typeof(Component).IsAssignableFrom(type) ? (obj as GameObject)?.GetComponent(type) : obj;
        }

        /// <summary>
        /// Frees nothing and returns a new operation, whereas Unity unloads assets no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();

        private static string Name(string path) => path.Substring(path.LastIndexOf('/') + 1);

        private static Object LoadAsset(string path, Type type)
        {
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                // Only these three extensions are tried, whereas Unity also accepts others such as
                // .xml and .csv.
                foreach (string ext in new[] { ".txt", ".json", ".bytes" })
                {
                    string file = Path.Combine(Root(), path + ext);
                    if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Name(path) };
                }
                return null;
            }
            if (type.IsAbstract) return null;
            // Any other concrete type gets a fresh named placeholder even with no file behind it,
            // whereas Unity returns null for a missing asset.
            Object placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = Name(path);
            return placeholder;
        }

        private static GameObject LoadView(string path)
        {
            string file = Path.Combine(Root(), path + ".txt");
            return File.Exists(file) ? BuildView(Name(path), File.ReadAllLines(file), path) : null;
        }

        // Builds an inactive-in-limbo template: its components get no Awake until Instantiate copies it into the scene.
        internal static GameObject BuildView(string name, string[] lines, string source)
        {
            GameObject top = new GameObject(name, true);
            List<(Component, string, string)> sets = new List<(Component, string, string)>();
            foreach (string raw in lines)
            {
                List<string> tokens = Split(StripComment(raw), ' ', true);
                if (tokens.Count == 0) continue;
                string path = Unquote(tokens[0]);
                bool inactive = path.StartsWith("!");
                Transform node = Node(top.transform, inactive ? path.Substring(1) : path, true);
                if (inactive) node.gameObject._activeSelf = false;
                for (int i = 1; i < tokens.Count; i++)
                {
                    string tok = tokens[i];
                    int open = tok.IndexOf('(');
                    string typeName = open < 0 ? tok : tok.Substring(0, open);
                    Type type = FindType(typeName) ?? throw new InvalidDataException("view " + source + ": unknown component " + typeName);
                    Component c = node.gameObject.GetComponent(type);
                    if (c == null || c.GetType() != type) c = node.gameObject.AddComponent(type);
                    if (open < 0) continue;
                    foreach ((string field, string value) in Fields(tok.Substring(open + 1, tok.LastIndexOf(')') - open - 1), source))
                        sets.Add((c, field, value));
                }
            }
            foreach ((Component c, string field, string value) in sets)
                SetMember(c, field, value, top.transform, source);
            return top;
        }

        private static string Unquote(string text) => text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;

        private static List<(string, string)> Fields(string list, string source)
        {
            List<(string, string)> res = new List<(string, string)>();
            foreach (string set in Split(list, ' ', true))
            {
                int eq = set.IndexOf('=');
                if (eq < 0) throw new InvalidDataException("view " + source + ": bad field " + set);
                res.Add((set.Substring(0, eq), set.Substring(eq + 1)));
            }
            return res;
        }

        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"') quoted = !quoted;
                else if (line[i] == '#' && !quoted) return line.Substring(0, i);
            }
            return line;
        }

        // Splits on sep outside quotes and parentheses.
        private static List<string> Split(string s, char sep, bool skipEmpty)
        {
            List<string> res = new List<string>();
            StringBuilder sb = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            foreach (char ch in s)
            {
                if (ch == '"') quoted = !quoted;
                else if (!quoted && ch == '(') depth++;
                else if (!quoted && ch == ')') depth--;
                if (!quoted && depth == 0 && (ch == sep || sep == ' ' && char.IsWhiteSpace(ch)))
                {
                    if (sb.Length > 0 || !skipEmpty) res.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(ch);
            }
            if (sb.Length > 0 || !skipEmpty) res.Add(sb.ToString());
            return res;
        }

        private static Transform Node(Transform top, string path, bool create)
        {
            Transform t = top;
            if (path == ".") return t;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                Transform next = t.Find(part);
                if (next == null)
                {
                    if (!create) return null;
                    GameObject go = new GameObject(part, true);
                    next = go.transform;
                    next._parent = t;
                    t._children.Add(next);
                }
                t = next;
            }
            return t;
        }

        private static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
                        found = t;
            }
            if (found != null) _types[name] = found;
            return found;
        }

        private static void SetMember(object c, string field, string value, Transform top, string source)
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Members | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    if (c is Component && !Cloner.Copied(f))
                        Debug.LogError("view " + source + ": " + t.Name + "." + field + " is not serialized, so Instantiate does not copy it");
                    f.SetValue(c, Parse(value, f.FieldType, top, source));
                    return;
                }
                PropertyInfo p = t.GetProperty(field, Members | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(c, Parse(value, p.PropertyType, top, source));
                    return;
                }
            }
            throw new InvalidDataException("view " + source + ": " + c.GetType().Name + " has no field " + field);
        }

        private static object Parse(string text, Type type, Transform top, string source)
        {
            text = Unquote(text);
            if (type == typeof(string)) return text;
            if (type.IsArray || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type el = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<string> parts = text.Length == 0 ? new List<string>() : Split(text, ',', false);
                IList list = type.IsArray ? Array.CreateInstance(el, parts.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < parts.Count; i++)
                {
                    object v = Parse(parts[i].Trim(), el, top, source);
                    if (type.IsArray) list[i] = v;
                    else list.Add(v);
                }
                return list;
            }
            if (text.StartsWith("(") && text.EndsWith(")") && type.IsClass && !typeof(Object).IsAssignableFrom(type))
            {
                object obj = Activator.CreateInstance(type, true);
                Cloner.InitSerialized(obj, type, 0);
                foreach ((string field, string value) in Fields(text.Substring(1, text.Length - 2), source))
                    SetMember(obj, field, value, top, source);
                return obj;
            }
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                Transform node = Node(top, text, false) ?? throw new InvalidDataException("view " + source + ": no node " + text);
                if (type == typeof(GameObject)) return node.gameObject;
                return node.gameObject.GetComponent(type) ?? throw new InvalidDataException("view " + source + ": node " + text + " has no " + type.Name);
            }
            if (type == typeof(AnimationClip)) return AnimationClip.Parse(text);
            if (typeof(Object).IsAssignableFrom(type)) return Load(text, type);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
            {
                float[] f = new float[4];
                string[] parts = text.Split(',');
                for (int i = 0; i < parts.Length && i < 4; i++) f[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                return new Color(f[0], f[1], f[2], parts.Length > 3 ? f[3] : 1f);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
