// Stand-in for the Unity engine (not to be had here): objects, components and the frame loop that
// the game's scripts rely on. Messages (Awake, OnEnable, Start, Update, Invoke, coroutines) are
// found by name, and an exception in one is logged while the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        // A destroyed object compares equal to null and is false as a bool.
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o._destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a ? a : null, b ? b : null); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return this == (other as Object); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Destroy takes effect at once here, and no script gets an OnDisable or OnDestroy message.
        /// Unity defers destruction to the end of the frame and sends both messages.
        /// </summary>
        public static void Destroy(Object o) { if (o) o.OnDestroy(); }
        public static void DestroyObject(Object o) { Destroy(o); }
        internal virtual void OnDestroy() { _destroyed = true; }

        /// <summary>
        /// Copying a GameObject here leaves out its children, and the components are shallow copies
        /// that keep the original's references. Copying a lone component gives an unattached copy,
        /// while Unity clones the whole object and returns the matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object { return (T)original.Clone(); }
        internal virtual Object Clone() { return (Object)MemberwiseClone(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.Scene.Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform)));
            Scene.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(type);
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public bool activeInHierarchy
        {
            get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// The name is matched whole. Unity also reads a '/' in it as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) { return Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Activated(!was);
        }

        internal void Activated(bool active)
        {
            foreach (Component c in _components.ToArray()) c.Activated(active);
            foreach (Transform child in transform._children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.Activated(active);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }

        private Component Attach(Component c)
        {
            c.gameObject = this;
            _components.Add(c);
            if (activeInHierarchy) c.Activated(true);
            return c;
        }

        public T GetComponent<T>() { return _components.OfType<T>().FirstOrDefault(); }

        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return new Component[0];
            return _components.Where(type.IsInstanceOfType)
                .Concat(transform._children.SelectMany(c => c.gameObject.GetComponentsInChildren(type, includeInactive)))
                .ToArray();
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            Scene.Remove(this);
            foreach (Transform child in transform._children.ToArray()) child.gameObject.OnDestroy();
            foreach (Component c in _components) c._destroyed = true;
            if (transform.parent != null) transform.parent._children.Remove(transform);
        }

        // Instantiate copies the object and its components, each new to the frame loop.
        internal override Object Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)", transform.GetType());
            foreach (Component c in _components.Skip(1)) copy.Attach(((Component)c.Clone()).Fresh());
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual void Activated(bool active) { }
        internal virtual Component Fresh() { return this; }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            gameObject._components.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> _children = new List<Transform>();

        public Transform parent { get; private set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// worldPositionStays is ignored, since these transforms hold no position to keep.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            if (parent != null) parent._children.Remove(this);
            parent = newParent;
            if (parent != null) parent._children.Add(this);
            if (was != gameObject.activeInHierarchy) gameObject.Activated(!was);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled here sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        private bool _awake;
        internal bool _started;

        internal override void Activated(bool active)
        {
            if (active && !_awake)
            {
                _awake = true;
                Send("Awake");
            }
            if (enabled) Send(active ? "OnEnable" : "OnDisable");
        }

        internal override Component Fresh()
        {
            _awake = _started = false;
            return this;
        }

        private MethodInfo Method(string name)
        {
            return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        }

        internal bool Send(string message)
        {
            MethodInfo method = Method(message);
            if (method != null) PlayerLoop.Guard(() => method.Invoke(this, null));
            return method != null;
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Invokes.Add(new PlayerLoop.Pending { Owner = this, Name = methodName, Due = Time.time + time });
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = Method(methodName);
            if (method != null) StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StartCoroutine(IEnumerator routine)
        {
            var coroutine = new PlayerLoop.Pending { Owner = this, Routine = routine };
            if (PlayerLoop.Step(coroutine)) PlayerLoop.Coroutines.Add(coroutine);
        }
    }

    /// <summary>The player's frame: what the start and the tests run, one call a frame.</summary>
    public static class PlayerLoop
    {
        internal class Pending
        {
            public MonoBehaviour Owner;
            public string Name;
            public float Due;
            public IEnumerator Routine;
        }

        internal static readonly List<Pending> Invokes = new List<Pending>();
        internal static readonly List<Pending> Coroutines = new List<Pending>();

        public static void RunFrame(float deltaTime)
        {
            // The step is the fixed value the caller passes, not the measured time since the last
            // frame as in Unity.
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            WWW.TakeFinished();
            MonoBehaviour[] live = Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
            foreach (MonoBehaviour b in live.Where(b => !b._started))
            {
                b._started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in live)
                if (b && b.gameObject.activeInHierarchy) b.Send("Update");
            foreach (Pending call in Invokes.Where(i => i.Due <= Time.time).ToArray())
            {
                Invokes.Remove(call);
                if (call.Owner && !call.Owner.Send(call.Name))
                    Debug.Log("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Name + " couldn't be called.");
            }
            // Coroutines step once a frame and stop with their object, as in Unity.
            foreach (Pending coroutine in Coroutines.ToArray())
                if (!coroutine.Owner || !coroutine.Owner.gameObject.activeInHierarchy || !Step(coroutine))
                    Coroutines.Remove(coroutine);
            Input.EndFrame();
        }

        internal static bool Step(Pending coroutine)
        {
            // Only a WWW that is still loading holds a coroutine back. Any other yielded value
            // lets it resume the next frame, whereas Unity waits out a WaitForSeconds or a nested
            // coroutine.
            WWW www = coroutine.Routine.Current as WWW;
            if (www != null && !www.isDone) return true;
            bool more = false;
            Guard(() => more = coroutine.Routine.MoveNext());
            return more;
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        /// <summary>Empties the scene and the engine's state, for a new start.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.Scene.ToArray()) Object.Destroy(g);
            Invokes.Clear();
            Coroutines.Clear();
            Time.time = 0f;
            Screen.orientation = ScreenOrientation.Portrait;
            XR.XRSettings.enabled = false;
            XR.XRSettings.loadedDeviceName = "";
        }
    }
}
