// Stand-in for UnityEngine.Object: identity, destroyed-null semantics, Instantiate, Destroy and the Find calls (engine stand-in, not the engine's code).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        private static int nextId;
        internal static readonly List<Object> live = new List<Object>();
        private readonly int instanceId;
        internal bool destroyed;

        public Object()
        {
            instanceId = ++nextId;
            live.Add(this);
        }

        private string nameValue;
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => nameValue;
        internal virtual void SetName(string value) => nameValue = value;
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => instanceId;
        public override int GetHashCode() => instanceId;
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && destroyed);
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Clone(original, parent, instantiateInWorldSpace);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var copy = (T)Cloner.Clone(original, parent, false, true, position, rotation);
            return copy;
        }
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, null, false, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineHost.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
        /// <summary>
        /// allowDestroyingAssets is ignored here, so anything is destroyed; Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!obj) return;
            obj.DestroyNow();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // The root of the whole hierarchy is moved here; Unity applies DontDestroyOnLoad only
            // to root objects and warns otherwise.
            SceneManagement.SceneManager.MoveToDontDestroy(go.transform.root.gameObject);
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
            live.Remove(this);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => FindAll(type, false).ToArray();

        private static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (var o in live.ToArray())
            {
                if (o.destroyed || !type.IsInstanceOfType(o)) continue;
                GameObject go = o as GameObject ?? (o as Component)?.gameObject;
                if (go != null)
                {
                    if (!go.scene.isLoaded) continue;
                    if (!includeInactive && !go.activeInHierarchy) continue;
                }
                yield return o;
            }
        }
    }

    /// <summary>Copies objects the way Instantiate does: serialized fields copied, references into the copied tree remapped.</summary>
    internal static class Cloner
    {
        public static Object Clone(Object original, Transform parent, bool worldSpace, bool setPose = false, Vector3 position = default, Quaternion rotation = default)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, parent, worldSpace, setPose, position, rotation);
            if (original is Component c)
            {
                var copy = CloneTree(c.gameObject, parent, worldSpace, setPose, position, rotation);
                var index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, clone, null);
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so) so.SendAwakeAndEnable();
            return clone;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, bool worldSpace, bool setPose, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var created = new List<(Component from, Component to)>();
            var root = CreateShell(original, map, created);
            foreach (var (from, to) in created) CopyFields(from, to, map);
            root.name = original.name + "(Clone)";
            var t = root.transform;
            if (parent != null) t.SetParentSilently(parent, worldSpace);
            else SceneManagement.SceneManager.AddRoot(root);
            if (setPose) { t.position = position; t.rotation = rotation; }
            if (root.activeInHierarchy) root.SendActivation(true);
            return root;
        }

        private static GameObject CreateShell(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> created)
        {
            var go = new GameObject(original.name, true) { tag = original.tag, layer = original.layer };
            go.SetActiveSilently(original.activeSelf);
            map[original] = go;
            foreach (var comp in original.components)
            {
                Component copy;
                if (comp is Transform) copy = comp.GetType() == typeof(Transform) ? go.transform : go.transform.ReplaceWith(comp.GetType());
                else copy = go.AttachComponent(comp.GetType());
                map[comp] = copy;
                if (comp is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                created.Add((comp, copy));
            }
            var t = original.transform;
            go.transform.SetLocalPose(t.localPosition, t.localRotation, t.localScale);
            foreach (var child in t.children)
            {
                var childCopy = CreateShell(child.gameObject, map, created);
                childCopy.transform.AttachChild(go.transform);
            }
            return go;
        }

        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject)) break;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return copy;
                // Any generic IList is copied here; among generic collections, Unity's serializer
                // handles only List<T>.
                case System.Collections.IList list when value.GetType().IsGenericType:
                    var newList = (System.Collections.IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (type.IsSerializable && !type.IsAbstract)
            {
                object copy;
                if (type.IsValueType) copy = value;
                else try { copy = Activator.CreateInstance(type, true); } catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
                var boxed = copy;
                foreach (var f in SerializedFields(type)) f.SetValue(boxed, CopyValue(f.GetValue(value), map));
                return boxed;
            }
            // A value of a class not marked [Serializable] is shared by reference between original
            // and copy here, whereas Unity does not serialize such a field, so the clone keeps its
            // own initial value.
            return value;
        }
    }
}
