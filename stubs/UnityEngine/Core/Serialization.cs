// Stand-in for the engine's serialization rules and their users: which fields are serialized, Instantiate's
// deep copy (references into the copied hierarchy point at the copy), and the scene-file stand-in that fills
// null serialized fields of scene and prefab components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        internal enum Mode { Clone, Fill, Json }
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, Mode), FieldInfo[]> s_Fields = new Dictionary<(Type, Mode), FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;
        static bool IsEngineBase(Type t) =>
            t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        // Clone: engine stand-in fields all (but [NonSerialized]), the game's by Unity's rule; Fill: the game's only;
        // Json: Unity's rule everywhere.
        internal static FieldInfo[] Fields(Type type, Mode mode)
        {
            if (s_Fields.TryGetValue((type, mode), out var r)) return r;
            var list = new List<FieldInfo>();
            for (var k = type; k != null && !IsEngineBase(k) && k.Assembly != typeof(object).Assembly; k = k.BaseType)
            {
                bool engine = IsEngineType(k) && mode != Mode.Json;
                if (engine && mode == Mode.Fill) continue;
                list.InsertRange(0, k.GetFields(Flags).Where(f => engine ? !NotSerialized(f) : IsSerialized(f)));
            }
            return s_Fields[(type, mode)] = list.ToArray();
        }

        static bool NotSerialized(FieldInfo f) => (f.Attributes & FieldAttributes.NotSerialized) != 0;
        static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !NotSerialized(f) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);

        internal static Type ListElement(Type t) =>
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            var elem = t.IsArray ? (t.GetArrayRank() == 1 ? t.GetElementType() : null) : ListElement(t);
            if (elem != null) return !elem.IsArray && ListElement(elem) == null && IsSerializableType(elem);
            return IsPlain(t);
        }

        // A [Serializable] class or struct of the game's or the engine's own (not a BCL collection, delegate, ...).
        internal static bool IsPlain(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsPrimitive && !t.IsEnum
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System") && t != typeof(string);
    }

    // Instantiate: a deep copy of an object (with its children and components, for a GameObject or Component).
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo is null)
            {
                var type = original.GetType();
                var copy = (Object)(type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                    ? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type));
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Engine.hold++;
            var prevBuilding = Engine.buildingScene;
            GameObject root;
            try
            {
                if (parent != null) Engine.buildingScene = parent.m_GO.m_Scene;
                root = Shell(srcGo, map);
                Engine.buildingScene = prevBuilding;
                foreach (var pair in map.ToArray()) CopyFields((Object)pair.Key, (Object)pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                if (parent is null || worldStays) { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
                if (parent != null) root.transform.SetParent(parent, worldStays);
                if (pos.HasValue) { root.transform.position = pos.Value; root.transform.rotation = rot.Value; }
            }
            finally { Engine.buildingScene = prevBuilding; Engine.hold--; }
            WakeCopy(root);
            return (Object)map[original];
        }

        static void WakeCopy(GameObject root)
        {
            if (!root.IsLive || !root.activeInHierarchy) return;
            foreach (var c in root.m_Components.ToArray()) if (c.m_GO.activeInHierarchy) Engine.AwakeAndEnable(c);
            foreach (var t in root.transform.m_Children.ToArray()) WakeCopy(t.m_GO);
        }

        // Objects and components with no field values yet, mirroring the source hierarchy.
        static GameObject Shell(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag };
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = Shell(child.m_GO, map);
                cc.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cc.transform);
            }
            return go;
        }

        static void CopyFields(Object from, Object to, Dictionary<object, object> map)
        {
            if (from is GameObject) return;
            foreach (var f in Serialization.Fields(from.GetType(), Serialization.Mode.Clone))
                f.SetValue(to, Copy(f.GetValue(from), map, 0));
        }

        internal static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null value stays null in the copy, whereas Unity's Instantiate, which goes
                // through serialization, gives a null serialized string, array, list or
                // [Serializable] class field an empty or newly constructed value; null Object
                // references stay null in both.
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case UnityEventBase e: return e.CloneFor(x => map.TryGetValue(x, out var y) ? y : x);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                    return arr;
            }
            var t = v.GetType();
            if (Serialization.ListElement(t) != null)
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) list.Add(Copy(x, map, depth + 1));
                return list;
            }
            if (t.IsPrimitive || t.IsEnum || !Serialization.IsPlain(t) || depth > 10) return v;
            var copy = t.IsValueType ? v : Activator.CreateInstance(t, true);
            foreach (var f in Serialization.Fields(t, Serialization.Mode.Clone)) f.SetValue(copy, Copy(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }

    // The scene-file stand-in: null serialized fields get what a scene or prefab file would have given them.
    internal static class FieldFiller
    {
        const int MaxDepth = 3;
        // Fields a scene or prefab file leaves None (EngineHost.LeaveEmpty): the fill passes them by.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>> s_Empty =
            new System.Runtime.CompilerServices.ConditionalWeakTable<object, HashSet<string>>();

        internal static void LeaveEmpty(object target, string[] fields) => s_Empty.GetOrCreateValue(target).UnionWith(fields);

        internal static void FillScene(SceneData scene, int first)
        {
            foreach (var c in Engine.BuiltBy(scene, first)) FillComponent(c, false, 0);
        }

        internal static void FillPrefab(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<Component>(true)) FillComponent(c, true, 0);
        }

        static void FillComponent(Component c, bool asset, int depth) =>
            FillFields(c, c, asset, depth, new HashSet<Object>(ReferenceEqualityComparer.Instance));

        // used: what the owner's other fields already got, so two fields of one type get two objects.
        static void FillFields(object target, Component owner, bool asset, int depth, HashSet<Object> used)
        {
            s_Empty.TryGetValue(target, out var empty);
            foreach (var f in Serialization.Fields(target.GetType(), Serialization.Mode.Fill))
            {
                if (empty != null && empty.Contains(f.Name)) continue;
                var v = f.GetValue(target);
                var nv = FillValue(f.FieldType, v, f.Name, owner, asset, depth, used);
                if (nv is Object o) used.Add(o);
                if (!ReferenceEquals(v, nv)) f.SetValue(target, nv);
            }
        }

        static object FillValue(Type t, object v, string name, Component owner, bool asset, int depth, HashSet<Object> used)
        {
            if (typeof(Object).IsAssignableFrom(t))
                return v is Object o && o != null ? v : Fresh(t, name, owner, asset, depth, used);
            if (v != null)
            {
                if (Serialization.IsPlain(v.GetType()) && depth < MaxDepth) FillFields(v, owner, asset, depth + 1, used);
                return v;
            }
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Serialization.ListElement(t) != null) return Activator.CreateInstance(t);
            if (Serialization.IsPlain(t) && t.GetConstructor(Type.EmptyTypes) != null && depth < MaxDepth)
            {
                var inst = Activator.CreateInstance(t);
                FillFields(inst, owner, asset, depth + 1, used);
                return inst;
            }
            return v;
        }

        static Object Fresh(Type t, string name, Component owner, bool asset, int depth, HashSet<Object> used)
        {
            bool transform = typeof(Transform).IsAssignableFrom(t);
            if (typeof(Component).IsAssignableFrom(t) && !transform)
            {
                // The owner's own object and children first, then the rest of the scene (or prefab).
                var scene = owner.m_GO.m_Scene;
                var others = asset ? owner.transform.root.m_GO.InChildren(t, true)
                    : Engine.components.Where(x => x.m_GO.m_Scene == scene && t.IsInstanceOfType(x));
                var existing = owner.m_GO.InChildren(t, true).Concat(others)
                    .FirstOrDefault(x => !x.m_Destroyed && x != owner && !used.Contains(x));
                if (existing != null) return existing;
            }
            if (depth >= MaxDepth || t.IsAbstract || t.IsInterface) return null;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(name);
                if (owner.transform is RectTransform || t == typeof(RectTransform)) go.AddComponent<RectTransform>();
                go.transform.SetParent(owner.transform, false);
                if (t == typeof(GameObject)) return go;
                if (transform) return go.transform;
                var c = go.AddComponent(t);
                foreach (var k in go.m_Components.ToArray()) FillComponent(k, asset, depth + 1);
                return c;
            }
            if (t.GetConstructor(Type.EmptyTypes) is null) return null;
            var inst = (Object)Activator.CreateInstance(t);
            inst.name = name;
            return inst;
        }
    }
}
