// Stand-in for the Unity engine's object model (GameObject, components, MonoBehaviour, Transform):
// only what the game's scripts use, run the way the engine runs it.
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

        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = ((GameObject)(Object)original).Clone(null);
            copy.AwakeAll();
            return copy as T;
        }

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && !Engine.destroyQueue.Contains(go)) Engine.destroyQueue.Add(go);
        }

        /// <summary>Keeps the object's root, with all below it, across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            go.Root.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, awake;
        bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        /// <summary>Host use: turns an object built for a scene into an asset (a prefab) that only Instantiate copies.</summary>
        public GameObject ToAsset()
        {
            Engine.objects.Remove(this);
            foreach (var t in transform.children) t.gameObject.ToAsset();
            return this;
        }

        internal GameObject Root => transform.parent == null ? this : transform.parent.gameObject.Root;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (!value)
                foreach (var mb in Below()) mb.StopAll();
            else if (!Engine.loading)
                AwakeAll();
        }

        IEnumerable<MonoBehaviour> Below() =>
            components.OfType<MonoBehaviour>().Concat(transform.children.SelectMany(c => c.gameObject.Below()));

        internal void AwakeAll()
        {
            if (!activeInHierarchy || !Engine.objects.Contains(this)) return;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) mb.DoAwake();
            foreach (var c in transform.children.ToList()) c.gameObject.AwakeAll();
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.loading && activeInHierarchy && Engine.objects.Contains(this) && c is MonoBehaviour mb) mb.DoAwake();
            return c;
        }

        internal void Remove(Component c)
        {
            components.Remove(c);
            c.destroyed = true;
            (c as MonoBehaviour)?.StopAll();
        }

        /// <summary>The first active object with this name, or null.</summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        internal void Kill()
        {
            foreach (var c in transform.children.ToList()) c.gameObject.Kill();
            foreach (var c in components) { c.destroyed = true; (c as MonoBehaviour)?.StopAll(); }
            destroyed = true;
            transform.parent?.children.Remove(transform);
            Engine.objects.Remove(this);
            Engine.invokes.RemoveAll(i => i.who.gameObject == this);
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name + (parent == null ? "(Clone)" : ""));
            copy.active = active;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Skip(1)) copy.components.Add(c.CopyTo(copy));
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object wait;
        internal double resumeAt;
        internal int resumeFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        List<Coroutine> routines = new List<Coroutine>();

        internal override Component CopyTo(GameObject owner)
        {
            var c = (MonoBehaviour)base.CopyTo(owner);
            c.awoken = c.started = false;
            c.routines = new List<Coroutine>();
            return c;
        }

        internal void DoAwake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Call(this, "Awake");
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Starts the named coroutine, running it at once up to its first yield.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started because the game object '" + gameObject.name + "' is inactive!");
                return null;
            }
            var e = Engine.Call(this, methodName, value) as IEnumerator;
            if (e == null) return null;
            var co = new Coroutine { routine = e };
            routines.Add(co);
            Advance(co);
            return co;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Time.time + time));
        }

        internal void StopAll() => routines.Clear();

        internal void StepRoutines()
        {
            foreach (var co in routines.ToList())
            {
                if (destroyed || !routines.Contains(co)) return;
                if (co.wait is WWW w && !w.isDone) continue;
                if (Engine.frame < co.resumeFrame || Time.time + 1e-6 < co.resumeAt) continue;
                Advance(co);
            }
        }

        void Advance(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Engine.Report(e, this, "coroutine"); more = false; }
            if (!more) { routines.Remove(co); return; }
            co.wait = co.routine.Current;
            co.resumeFrame = Engine.frame + 1;
            co.resumeAt = co.wait is WaitForSeconds s ? Time.time + s.seconds : 0;
        }
    }

    public class Transform : Component
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentT;
            set
            {
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
            }
        }

        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            return a >= 360f ? 0f : a;
        }

        /// <summary>Read back in 0..360, as the engine does.</summary>
        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        /// <summary>World angles: the parent's plus the local ones.</summary>
        public Vector3 eulerAngles
        {
            get => parent == null ? euler : new Vector3(Wrap(parent.eulerAngles.x + euler.x), Wrap(parent.eulerAngles.y + euler.y), Wrap(parent.eulerAngles.z + euler.z));
            set => localEulerAngles = parent == null ? value : value - parent.eulerAngles;
        }

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        /// <summary>World position: the parent's, plus the local position scaled and turned by the parent.</summary>
        public Vector3 position
        {
            get
            {
                if (parent == null) return localPosition;
                Vector3 s = Vector3.Scale(parent.lossyScale, localPosition);
                return parent.position + Turn(s, parent.eulerAngles.z);
            }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = Turn(value - parent.position, -parent.eulerAngles.z), ps = parent.lossyScale;
                localPosition = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
            }
        }

        static Vector3 Turn(Vector3 v, float degrees)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        public void Rotate(Vector3 eulers) => localEulerAngles = euler + eulers;
    }
}
