// Stand-in for Unity's scene/prefab serialization: blank content on demand and Instantiate copies; not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Content
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] Serialized(Type t)
        {
            if (serialized.TryGetValue(t, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var k = t; k != null && k != typeof(object) && !Engine.IsEngineType(k); k = k.BaseType)
                list.AddRange(k.GetFields(Fields).Where(f => !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute))
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.Name.Contains('<')));
            return serialized[t] = list.ToArray();
        }

        static bool IsPlainSerializable(Type t) => t.IsClass && !t.IsAbstract && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        static bool IsSerializableType(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || IsPlainSerializable(t) || (t.IsValueType && (Engine.IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false)));
        static bool IsEngineObject(Type t) => typeof(Object).IsAssignableFrom(t) && Engine.IsEngineType(t);

        // Blank content for a component made by a builder, AddComponent or Instantiate (project components only).
        internal static void Fill(Component c)
        {
            if (Engine.IsEngineType(c.GetType())) return;
            FillFields(c, c.go, 0);
        }

        static void FillFields(object target, GameObject owner, int depth)
        {
            foreach (var f in Serialized(target.GetType()))
            {
                var v = f.GetValue(target);
                if (v != null)
                {
                    if (depth < 4 && IsPlainSerializable(f.FieldType) && IsPlainSerializable(v.GetType())) FillFields(v, owner, depth + 1);
                    continue;
                }
                var nv = Blank(f.FieldType, f.Name, owner, depth);
                if (nv != null) f.SetValue(target, nv);
            }
        }

        static object Blank(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray)
            {
                var el = t.GetElementType();
                if (t.GetArrayRank() != 1 || !IsSerializableType(el)) return null;
                if (!IsEngineObject(el)) return Array.CreateInstance(el, 0);
                var arr = Array.CreateInstance(el, Engine.BlankArrayLength);
                for (int i = 0; i < arr.Length; i++) arr.SetValue(BlankObject(el, name + " (" + i + ")", owner), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]) ? Activator.CreateInstance(t) : null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                // A null reference to an engine type gets a new blank object, and one to a project
                // component gets a matching component from the scene, preferring one that is
                // active; Unity leaves unassigned references null.
                if (Engine.IsEngineType(t)) return BlankObject(t, name, owner);
                if (typeof(Component).IsAssignableFrom(t) && !owner.isAsset)
                {
                    var found = Engine.FindObjects(t, true).Cast<Component>().ToList();
                    return found.FirstOrDefault(x => x.go.activeInHierarchy) ?? found.FirstOrDefault();
                }
                return null;
            }
            if (depth < 4 && IsPlainSerializable(t))
            {
                object inst;
                try { inst = Activator.CreateInstance(t, true); } catch { return null; }
                FillFields(inst, owner, depth + 1);
                return inst;
            }
            return null;
        }

        internal static Object BlankObject(Type t, string name, GameObject owner)
        {
            if (t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var child = new GameObject(name, owner != null && owner.isAsset);
                if (owner != null) child.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return child;
                return child.AddComponent(t);
            }
            try { var o = (Object)Activator.CreateInstance(t, true); o.name = name; return o; } catch { return null; }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // Every instance field is copied by plain assignment, serialized or not, whereas
                // Unity copies only serialized data into the clone.
                foreach (var f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
                copy.destroyed = false; copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject result = null;
            Engine.Defer(() =>
            {
                var st = srcGo.transform;
                result = CloneTree(srcGo, map);
                result.name = srcGo.name + "(Clone)";
                var rt = result.transform;
                if (parent != null) rt.SetParent(parent, false);
                if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
                else if (parent == null || worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component src && !(src is Transform)) CopyFields(src, (Component)kv.Value, map);
            });
            return original is GameObject ? result : map.TryGetValue(original, out var mapped) ? mapped : null;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g;
            if (src.transform is RectTransform srt)
            {
                var rt = (RectTransform)g.AddComponent(typeof(RectTransform));
                rt.pivot = srt.pivot; rt.sizeDelta = srt.sizeDelta;
            }
            var t = g.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Engine.Attach(g, copy);
                Engine.NewComponent(copy);
                map[c] = copy;
            }
            foreach (var k in src.transform.kids.ToArray())
                if (!k.destroyed) CloneTree(k.go, map).transform.SetParent(t, false);
            return g;
        }

        static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (var k = t; k != null && k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Object) && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(Fields)) if (!f.IsLiteral && !(f.IsInitOnly && k == typeof(Object))) yield return f;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var fields = Engine.IsEngineType(src.GetType()) ? AllFields(src.GetType()) : Serialized(src.GetType());
            foreach (var f in fields) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a when a.Rank == 1:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return na;
            }
            var t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
                return nl;
            }
            // Dictionaries are copied entry by entry here, though Unity does not serialize them,
            // so a Unity clone keeps whatever its own initializers set.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
                return nd;
            }
            if (depth < 6 && IsPlainSerializable(t))
            {
                object inst;
                try { inst = Activator.CreateInstance(t, true); } catch { return v; }
                // Every field of a nested plain class is copied, not only the serialized ones that
                // Unity would carry over.
                for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                    foreach (var f in k.GetFields(Fields)) if (!f.IsLiteral) f.SetValue(inst, CopyValue(f.GetValue(v), map, depth + 1));
                return inst;
            }
            return v;
        }
    }
}
