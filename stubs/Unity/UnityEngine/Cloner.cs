// Stand-in for Unity's Instantiate copy: a deep copy of a hierarchy, references inside it pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original.CloneAsset();
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Transform ct = CopyTree(src.transform, map);
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, c.GetType(), map, 0);
            GameObject copy = ct._gameObject;
            copy.name = src.name + "(Clone)";
            if (parent != null)
            {
                ct._parent = parent;
                parent._children.Add(ct);
            }
            else Engine.AddRoot(copy);
            if (pos.HasValue)
            {
                ct.position = pos.Value;
                ct.rotation = rot.Value;
            }
            else if (parent == null || worldStays)
            {
                ct.position = src.transform.position;
                ct.rotation = src.transform.rotation;
            }
            if (copy.activeInHierarchy) Engine.ActivateTree(ct);
            return original is GameObject ? copy : map[original];
        }

        private static Transform CopyTree(Transform t, Dictionary<Object, Object> map)
        {
            GameObject g = t._gameObject;
            GameObject go = new GameObject(g.name, false) { layer = g.layer, tag = g.tag, _activeSelf = g._activeSelf };
            Transform ct = go.transform;
            ct._localPosition = t._localPosition;
            ct._localRotation = t._localRotation;
            ct._localScale = t._localScale;
            map[g] = go;
            map[t] = ct;
            foreach (Component c in g._components)
            {
                if (c is Transform || c._destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = go;
                if (c is Behaviour b) ((Behaviour)cc)._enabled = b._enabled;
                go._components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform ch in t._children)
            {
                Transform cch = CopyTree(ch, map);
                cch._parent = ct;
                ct._children.Add(cch);
            }
            return ct;
        }

        private static bool IsEngineBase(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);

        internal static bool Copied(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.DeclaringType.Assembly == typeof(Object).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute));
        }

        // Unity copies serialized fields: for the game's types public or [SerializeField] ones; the stand-ins' own state is copied whole.
        private static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Copied(f) && Copy(f.GetValue(src), map, depth, out object v)) f.SetValue(dst, v);
            }
        }

        // As Unity's serializer leaves them: serialized array, List and [Serializable] class fields are never null.
        internal static void InitSerialized(object obj, Type type, int depth)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeFieldAttribute))) continue;
                    if (f.GetValue(obj) != null) continue;
                    Type ft = f.FieldType;
                    if (ft.IsArray) f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(obj, Activator.CreateInstance(ft));
                    else if (depth < 7 && PlainSerializable(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        object v = Activator.CreateInstance(ft, true);
                        InitSerialized(v, ft, depth + 1);
                        f.SetValue(obj, v);
                    }
                }
        }

        private static bool PlainSerializable(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string);

        private static bool Copy(object value, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            // Structs come back as they are, so an Object reference inside a serializable struct
            // still points into the original; Unity's Instantiate remaps those too.
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object m)) result = m;
                return true;
            }
            // Past this depth a value is not copied, and the field keeps what the new instance was
            // built with; Unity's own serializer limit is ten nested levels.
            if (depth > 7) return false;
            // The copy takes the value's runtime type, whereas Unity, for a field without
            // [SerializeReference], builds the field's declared type and so drops a subclass's own
            // fields.
            Type type = value.GetType();
            if (value is Array arr)
            {
                Array a = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (Copy(arr.GetValue(i), map, depth + 1, out object e)) a.SetValue(e, i);
                result = a;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    list.Add(Copy(item, map, depth + 1, out object e) ? e : null);
                result = list;
                return true;
            }
            if (!PlainSerializable(type)) return false;
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, copy, type, map, depth + 1);
            result = copy;
            return true;
        }
    }
}
