// Stand-in for the engine (UnityEngine): Object — identity, destroyed-as-null comparison, Destroy, DontDestroyOnLoad,
// Instantiate (clones a whole hierarchy the way the engine's serializer does: references inside the copy are remapped,
// arrays/lists/[Serializable] classes deep-copied, outside references kept), FindObjectOfType(s) over active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal int m_id = ++s_nextId;
        internal bool m_destroyed;
        internal string m_name = "";

        public string name
        {
            get { var c = this as Component; return !ReferenceEquals(c, null) && !ReferenceEquals(c.m_go, null) ? c.m_go.m_name : m_name; }
            set { var c = this as Component; if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_go, null)) c.m_go.m_name = value; else m_name = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return (ReferenceEquals(other, null) || other is Object) && this == (other as Object); }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = !Alive(x), yn = !Alive(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (Alive(obj)) EngineLoop.QueueDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target is Component c ? c.m_go : null);
            // For a child object this moves the whole root hierarchy, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns for others.
            if (Alive(go)) go.transform.root.gameObject.m_scene = SceneManagement.SceneManager.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { var a = FindObjectsOfType(type); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] a = FindObjectsOfType(typeof(T));
            T[] r = new T[a.Length];
            for (int i = 0; i < a.Length; i++) r[i] = (T)a[i];
            return r;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            var r = new List<Object>();
            foreach (GameObject go in EngineLoop.s_objects.ToArray())
            {
                if (!Alive(go) || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) r.Add(go);
                foreach (Component c in go.m_comps) if (type.IsInstanceOfType(c)) r.Add(c);
            }
            return r.ToArray();
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original) { return Cloner.Clone(original, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

        internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; return o; }
    }

    static class Cloner
    {
        static readonly Assembly Engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        sealed class Ctx
        {
            public readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            public readonly Dictionary<object, object> memo = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        }

        public static Object Clone(Object original, bool setPose, Vector3 pos, Quaternion rot)
        {
            if (ReferenceEquals(original, null) || original.m_destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component c ? c.m_go : null);
            if (ReferenceEquals(src, null))
            {
                // Anything that is neither a GameObject nor a Component is copied only at the top
                // level, so its arrays, lists and class fields stay shared with the original,
                // while Unity's clone copies the serialized data.
                Object copy = original.ShallowCopy();
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var ctx = new Ctx();
            GameObject root;
            EngineLoop.s_suspend++;
            try
            {
                root = CloneGo(src, ctx);
                root.m_name = src.m_name + "(Clone)";
                foreach (var kv in new List<KeyValuePair<object, object>>(ctx.map))
                    if (kv.Key is Component sc) CopyFields(sc, kv.Value, ctx);
                Transform t = root.transform, st = src.transform;
                if (setPose) { t.position = pos; t.rotation = rot; }
                else { t.m_lp = st.position; t.m_lr = st.rotation; }
            }
            finally { EngineLoop.s_suspend--; }
            EngineLoop.RefreshTree(root);
            return (Object)ctx.map[original];
        }

        static GameObject CloneGo(GameObject src, Ctx ctx)
        {
            var go = new GameObject(src.m_name);
            go.m_activeSelf = src.m_activeSelf; go.layer = src.layer; go.tag = src.tag;
            ctx.map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform) go.AddComponent(typeof(RectTransform));
            Transform t = go.transform;
            t.m_lp = st.m_lp; t.m_lr = st.m_lr; t.m_ls = st.m_ls;
            ctx.map[st] = t;
            for (int i = 1; i < src.m_comps.Count; i++)
            {
                Component sc = src.m_comps[i];
                Component dc = go.AddComponentRaw(sc.GetType());
                if (sc is Behaviour sb) ((Behaviour)dc).m_enabled = sb.m_enabled;
                ctx.map[sc] = dc;
            }
            foreach (Transform ch in st.m_children)
            {
                GameObject cg = CloneGo(ch.m_go, ctx);
                cg.transform.m_parent = t;
                t.m_children.Add(cg.transform);
            }
            return go;
        }

        // Fields the engine would carry over: for the game's own types the serialized ones (public or [SerializeField],
        // not readonly/[NonSerialized], of a serializable type); for the engine's own components all of their state.
        static FieldInfo[] Fields(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
                     && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
                {
                    bool engine = t.Assembly == Engine;
                    foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (fi.IsInitOnly || fi.IsNotSerialized) continue;
                        if (!engine && !((fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) && Serializable(fi.FieldType))) continue;
                        list.Add(fi);
                    }
                }
                return s_fields[type] = list.ToArray();
            }
        }

        static readonly Dictionary<Type, bool> s_refs = new Dictionary<Type, bool>();
        static bool HasRefs(Type t)
        {
            lock (s_refs)
            {
                if (s_refs.TryGetValue(t, out bool r)) return r;
                s_refs[t] = false;
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!fi.FieldType.IsPrimitive && !fi.FieldType.IsEnum && (!fi.FieldType.IsValueType || HasRefs(fi.FieldType))) r = true;
                return s_refs[t] = r;
            }
        }

        static bool Serializable(Type ft)
        {
            if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)) return true;
            // Nested collections such as int[][] or a List of Lists count as serializable here and
            // get copied, though Unity's serializer skips them.
            if (ft.IsArray) return ft.GetArrayRank() == 1 && Serializable(ft.GetElementType());
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(ft.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(ft) || ft.IsInterface || ft.IsAbstract || ft.IsGenericType) return false;
            if (ft.Assembly == Engine) return true;
            return ft.IsDefined(typeof(SerializableAttribute), false) && (ft.Namespace == null || !ft.Namespace.StartsWith("System"));
        }

        static void CopyFields(object src, object dst, Ctx ctx)
        {
            foreach (FieldInfo fi in Fields(src.GetType()))
                fi.SetValue(dst, Map(fi.GetValue(src), ctx));
        }

        static object Map(object v, Ctx ctx)
        {
            // A null stays null, whereas Unity's serializer fills null fields of [Serializable]
            // class, array or list type with new empty instances.
            if (v == null) return null;
            if (v is Object o) return ctx.map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (t.IsValueType)
            {
                if (!HasRefs(t) || (t.Assembly != Engine && !t.IsDefined(typeof(SerializableAttribute), false))) return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) fi.SetValue(box, Map(fi.GetValue(v), ctx));
                return box;
            }
            // A plain object reached twice maps to one copy, so shared references survive, while
            // Unity's serializer without SerializeReference gives each field its own copy.
            if (ctx.memo.TryGetValue(v, out var done)) return done;
            if (v is Array a)
            {
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                ctx.memo[v] = b;
                for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), ctx), i);
                return b;
            }
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object n = Activator.CreateInstance(t);
                ctx.memo[v] = n;
                if (v is IDictionary d) foreach (DictionaryEntry e in d) ((IDictionary)n)[Map(e.Key, ctx)] = Map(e.Value, ctx);
                else foreach (object x in (IList)v) ((IList)n).Add(Map(x, ctx));
                return n;
            }
            if (t.Assembly != Engine && !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            ctx.memo[v] = copy;
            CopyFields(v, copy, ctx);
            return copy;
        }
    }
}
