/*
 * Stand-in for the engine, which no registry serves: objects, game objects, components, scripts
 * with their coroutines, and the transform hierarchy, as far as the project's scripts and the
 * example call them. It renders nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>The first component of the type, in creation order, on an active object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Application.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // A destroyed object compares equal to null, as the engine's do.
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;
        bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Application.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>The first active object with that name, in creation order.</summary>
        public static GameObject Find(string name) => Application.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// AddComponent here only registers the component and calls neither Awake nor OnEnable,
        /// unlike Unity, which runs both at once when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            // The name is copied once here, so renaming the object later leaves its components
            // with the old name, unlike Unity, where a component's name is its object's name.
            T c = new T { name = name };
            c.gameObject = this;
            components.Add(c);
            Application.components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Once the level is built, each component below that goes active gets Awake (the first
        /// time) and OnEnable; each that goes inactive loses its coroutines and gets OnDisable.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            if (Application.building)
            {
                return;
            }
            foreach (Component c in transform.Subtree().SelectMany(t => t.gameObject.components).ToList())
            {
                c.Refresh();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awake, enabled, started;

        public Transform transform => gameObject.transform;

        /// <summary>Enables the component when its object is active in the hierarchy, else disables it.</summary>
        internal void Refresh()
        {
            if (gameObject.activeInHierarchy)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        void Enable()
        {
            if (enabled)
            {
                return;
            }
            enabled = true;
            if (!awake)
            {
                awake = true;
                Application.Call(this, "Awake");
            }
            Application.Call(this, "OnEnable");
        }

        void Disable()
        {
            if (!enabled)
            {
                return;
            }
            enabled = false;
            Application.routines.RemoveAll(r => r.owner == this);
            Application.Call(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine up to its first yield now, and the rest from the frame loop.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing in this stub, unlike Unity, which returns a Coroutine handle.
            Application.Resume(new Application.Routine { owner = this, body = routine });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world pose.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position, s = lossyScale;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
                localScale = value == null ? s : Vector3.Scale(s, Vector3.Inverse(value.lossyScale));
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// Set-only here, unlike Unity, which also lets it be read.
        /// </summary>
        public Vector3 localEulerAngles
        {
            set => localRotation = Quaternion.Euler(value);
        }

        /// <summary>
        /// Private here, unlike Unity, where lossyScale is public.
        /// </summary>
        Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 up => rotation * Vector3.up;

        Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = localPosition + localRotation * Vector3.Scale(localScale, p);
            return _parent == null ? w : _parent.TransformPoint(w);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = _parent == null ? p : _parent.InverseTransformPoint(p);
            return Vector3.Scale(Vector3.Inverse(localScale), Quaternion.Inverse(localRotation) * (l - localPosition));
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            rotation = relativeTo == Space.World ? Quaternion.Euler(eulers) * rotation : rotation * Quaternion.Euler(eulers);
        }

        internal IEnumerable<Transform> Subtree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Subtree()));
    }
}
