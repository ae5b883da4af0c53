// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, coroutines, the script attributes): only the members the
// game calls, run the way Unity runs them (Awake and OnEnable on activation, OnDisable on
// deactivation, coroutines stopped with their object, Instantiate copying serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component keeps its own name in this stub; in Unity a component's name is its
        /// GameObject's.
        /// </summary>
        public string name { get; set; }
        [NonSerialized] internal bool destroyed;

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroys at once in this stub; Unity waits until the end of the frame, so here the
        /// object reads as null right after the call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                ((Component)obj).gameObject.components.Remove((Component)obj);
                obj.destroyed = true;
                return;
            }
            gameObject.SetActive(false);
            foreach (Transform child in gameObject.transform.children.ToList())
                Destroy(child.gameObject);
            gameObject.transform.SetParent(null, false);
            gameObject.components.ForEach(c => c.destroyed = true);
            gameObject.destroyed = true;
            World.objects.Remove(gameObject);
        }

        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return World.Live<T>().ToArray();
        }

        /// <summary>
        /// Copies the whole hierarchy: public and [SerializeField] fields go into fresh components, and
        /// references to objects inside the copied hierarchy point at the copies.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, copies);
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component))
                CopyFields((Component)pair.Key, (Component)pair.Value, copies);
            copy.name = source.name + "(Clone)";
            copy.SetActive(source.activeSelf);
            return (T)copies[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            copy.active = parent != null && source.activeSelf;
            copy.transform.SetParent(parent, false);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                copies[component] = copy.Attach(component.GetType());
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, copy.transform, copies);
            return copy;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> copies)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = type.Assembly == typeof(Object).Assembly;
                    if (field.IsNotSerialized || field.FieldType.IsInterface ||
                        !(engineField || field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        continue;
                    field.SetValue(copy, Remap(field.GetValue(source), copies));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> copies)
        {
            Object target;
            if (value is Object && copies.TryGetValue((Object)value, out target))
                return target;
            Array array = value as Array;
            if (array == null)
                return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < array.Length; i++)
                copy.SetValue(Remap(array.GetValue(i), copies), i);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            World.objects.Add(this);
            transform = (Transform)Attach(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        internal Component Attach(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.owner = this;
            components.Add(component);
            return component;
        }

        /// <summary>On an active object the new behaviour gets Awake and OnEnable at once.</summary>
        public Component AddComponent(Type componentType)
        {
            Component component = Attach(componentType);
            if (component is MonoBehaviour && activeInHierarchy)
                World.Enable((MonoBehaviour)component);
            return component;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            active = value;
            if (wasActive != activeInHierarchy)
                World.Propagate(this, !wasActive);
        }

        /// <summary>Calls the named method, private ones too, on every behaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                received |= World.Call(behaviour, methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled calls no OnEnable or OnDisable in this stub, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled { get { return enabled && !destroyed && owner.activeInHierarchy; } }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string methodName;
        internal int resumeFrame;
        internal float resumeTime;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>Runs the coroutine up to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Run(routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            return Run((IEnumerator)World.Method(GetType(), methodName).Invoke(this, null), methodName);
        }

        Coroutine Run(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            World.Resume(this, coroutine);
            return coroutine;
        }

        public void StopCoroutine(string methodName) { coroutines.RemoveAll(c => c.methodName == methodName); }
        public void StopAllCoroutines() { coroutines.Clear(); }

        public void Invoke(string methodName, float time)
        {
            World.invokes.Add(Tuple.Create(this, methodName, Time.time + time));
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentTransform; } }

        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>
        /// Only position and rotation are kept; Unity, with worldPositionStays, also adjusts the
        /// local scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null)
                parent.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? point : parent.TransformPoint(point);
        }

        /// <summary>A zero scale on an axis gives zero on that axis.</summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            point = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(Divide(point.x, localScale.x), Divide(point.y, localScale.y), Divide(point.z, localScale.z));
        }

        static float Divide(float value, float scale) { return scale == 0f ? 0f : value / scale; }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    /// <summary>
    /// Adds nothing in this stub; Unity adds the required component when the script is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }
}
