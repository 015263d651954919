// Stand-in for the Unity engine: objects, game objects and components, with lookup by name and
// tag, cloning (Instantiate) and destruction, written from the game's scripts as callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>
        /// Only a GameObject or a Component can be copied in this stub, and any other Object makes
        /// Clone throw ArgumentException, unlike Unity, which also clones other Objects such as a
        /// Material or a ScriptableObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, position, rotation);

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        // Done at the end of the frame in which t scaled seconds have passed.
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keepOnLoad = true;
        }

        static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (!source) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map)
            {
                if (pair.Key is MonoBehaviour) CopySerializedFields(pair.Key, pair.Value, map);
            }
            Engine.AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelfFlag = source.activeSelfFlag;
            Transform t = copy.transform, s = source.transform;
            t.parentTransform = parent;
            parent?.children.Add(t);
            t.localPos = s.localPos;
            t.localRot = s.localRot;
            t.localScl = s.localScl;
            map[source] = copy;
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component clone = c is MonoBehaviour
                    ? (Component)Activator.CreateInstance(c.GetType(), true)
                    : c.CloneState();
                if (clone is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in s.children)
            {
                CloneTree(child.gameObject, t, map);
            }
            return copy;
        }

        // Public and [SerializeField] fields are copied; references into the cloned tree point at the copies.
        static void CopySerializedFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, Remap(field.GetValue(from), map));
            }
        }

        /// <summary>
        /// Only UnityEngine.Object references and arrays get new values, so any other reference,
        /// such as a List&lt;T&gt; or a [Serializable] class, stays shared between the original and
        /// the copy, whereas Unity serializes those so the clone gets its own.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                var result = (Array)array.Clone();
                for (int i = 0; i < result.Length; i++) result.SetValue(Remap(result.GetValue(i), map), i);
                return result;
            }
            return value;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool asset;
        readonly Transform ownTransform;

        public string tag { get; set; } = "Untagged";
        public Transform transform => ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            Engine.Register(this);
        }

        public bool activeInHierarchy =>
            !destroyed && activeSelfFlag && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy);

        // A prefab, or a child of one: never in the scene's loop or lookups.
        internal bool IsAsset => ownTransform.root.gameObject.asset;

        internal bool InScene => activeInHierarchy && !IsAsset;

        public void SetActive(bool value)
        {
            activeSelfFlag = value;
            if (value) Engine.AwakeTree(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            Engine.AwakeTree(this);
            return c;
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Engine.Call(b, methodName, null);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// This stub matches the whole name only, while Unity's Find also reads a name containing
        /// '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(o => o.name == name);

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined gives null here and an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws a UnityException for an undefined
        /// tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(o => o.tag == tag);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public override string name { get => owner.name; set => owner.name = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }

        // Built-in components keep their state in a clone.
        internal virtual Component CloneState() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs at once up to the first yield; the rest runs after Update of later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.Step(coroutine);
            return coroutine;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal double resumeAt;
        internal long startFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class Transform : Component
    {
        internal Vector3 localPos;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = new Vector3(1, 1, 1);
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        public Transform parent
        {
            get => parentTransform == null || parentTransform.destroyed ? null : parentTransform;
            set
            {
                Vector3 position = this.position, scale = lossyScale;
                Quaternion rotation = this.rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                this.position = position;
                this.rotation = rotation;
                Vector3 parentScale = value == null ? new Vector3(1, 1, 1) : value.lossyScale;
                localScl = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
            }
        }

        internal Transform root => parent == null ? this : parent.root;

        internal Vector3 lossyScale => parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl);

        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPos);
            set
            {
                if (parent == null)
                {
                    localPos = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(parent.rotation) * (value - parent.position);
                Vector3 s = parent.lossyScale;
                localPos = new Vector3(Divide(local.x, s.x), Divide(local.y, s.y), Divide(local.z, s.z));
            }
        }

        public Quaternion rotation
        {
            get => parent == null ? localRot : Quaternion.Multiply(parent.rotation, localRot);
            set => localRot = parent == null ? value : Quaternion.Multiply(Quaternion.Inverse(parent.rotation), value);
        }

        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.parent)
            {
                if (t == parent) return true;
            }
            return false;
        }

        static float Divide(float a, float b) => b == 0f ? 0f : a / b;
    }
}
