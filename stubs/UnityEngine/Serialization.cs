// Stand-in for Unity's serialization: Instantiate's copy of a hierarchy (serialized fields, inner references pointed at the copies)
// and JsonUtility.FromJsonOverwrite (public and [SerializeField] fields, nested [Serializable] classes, lists, arrays, enums).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The fields Unity would serialize: public or [SerializeField], not [NonSerialized], of the type and its bases.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var fi in t.GetFields(Flags))
                        if ((fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && !fi.IsDefined(typeof(NonSerializedAttribute), false) && !fi.IsInitOnly && !fi.Name.Contains("<") && Serializable(fi.FieldType))
                            list.Add(fi);
                return cache[type] = list.ToArray();
            }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Delegate fields count as serialized here, so Instantiate carries UnityAction
            // listeners over to the copy, pointed at the copied targets; Unity never serializes
            // delegates, so its copy would not carry them.
            if (t == typeof(Events.UnityAction) || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Events.UnityAction<>))) return true;
            // Arrays and lists nest to any depth here, so an int[][] field counts as serialized;
            // Unity does not serialize an array or list whose elements are themselves arrays or
            // lists.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
        }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType());
                var m = new Dictionary<Object, Object> { [so] = copy };
                CopyFields(so, copy, m);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.BeginDefer();
            try
            {
                var root = CloneTree(srcGo, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(pair.Key is Transform)) CopyFields(c, pair.Value, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Transform t) CopyFields(t, pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                var rt = root.transform;
                if (parent != null) rt.SetParent(parent, false);
                if (position.HasValue) rt.position = position.Value;
                if (rotation.HasValue) rt.rotation = rotation.Value;
                return original is GameObject ? root : map[original];
            }
            finally { Engine.EndDefer(); }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.isAsset = false;
            go.activeFlag = src.activeFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                Engine.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
            {
                var cgo = CloneTree(child.gameObject, map);
                cgo.transform.parentTrans = go.transform;
                go.transform.children.Add(cgo.transform);
            }
            return go;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields.Of(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        /// <summary>A listener written as a lambda (a persistent call with an argument in Unity) gets its captured objects pointed at the copies.</summary>
        static object CopyClosure(object closure, Dictionary<Object, Object> map)
        {
            var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(closure.GetType());
            foreach (var f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(closure);
                f.SetValue(copy, v is Object o && map.TryGetValue(o, out var c) ? c : v);
            }
            return copy;
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            // A null stays null in the copy; Unity's serializer gives a null string field an empty
            // string, and a null [Serializable] class or array field a new empty value.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string) return v;
            if (v is Delegate d)
            {
                var parts = d.GetInvocationList().Select(p =>
                    p.Target is Object t ? (map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(p.GetType(), nt, p.Method) : p)
                    : p.Target != null && p.Target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)
                        ? Delegate.CreateDelegate(p.GetType(), CopyClosure(p.Target, map), p.Method) : p);
                return Delegate.Combine(parts.ToArray());
            }
            if (v is Array arr)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && type.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(type);
                foreach (var e in list) nl.Add(Copy(e, map));
                return nl;
            }
            object copy = type.IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in SerializedFields.Of(type)) f.SetValue(copy, Copy(f.GetValue(v), map));
            return copy;
        }
    }

    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (var doc = JsonDocument.Parse(json, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                Fill(doc.RootElement, objectToOverwrite);
        }

        public static T FromJson<T>(string json)
        {
            object o = typeof(T).IsValueType ? Activator.CreateInstance(typeof(T)) : Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, o);
            return (T)o;
        }

        static void Fill(JsonElement e, object target)
        {
            foreach (var f in SerializedFields.Of(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        static object Read(JsonElement v, Type type, object current)
        {
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return current;
            if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ToString();
            if (type == typeof(bool)) return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (type.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString(), true) : Enum.ToObject(type, v.GetInt64());
            if (type.IsPrimitive) return Convert.ChangeType(v.GetDouble(), type, System.Globalization.CultureInfo.InvariantCulture);
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var items = v.EnumerateArray().ToArray();
                var arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Read(items[i], et, null), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in v.EnumerateArray()) list.Add(Read(item, et, null));
                return list;
            }
            // A type that stands for a plain value (an obscured int, float or bool) takes it through its implicit conversion.
            var conv = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive);
            if (conv != null && v.ValueKind != JsonValueKind.Object)
                return conv.Invoke(null, new[] { Read(v, conv.GetParameters()[0].ParameterType, null) });
            object obj = current ?? (type.IsValueType ? Activator.CreateInstance(type) : Activator.CreateInstance(type, true));
            Fill(v, obj);
            return obj;
        }
    }
}
