// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only what this project's scripts call, written from them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public static implicit operator bool(Object o) => !Dead(o);
        /// <summary>
        /// This stub gives the bare name, unlike Unity, whose ToString adds the type in parentheses
        /// after the name.
        /// </summary>
        public override string ToString() => name;

        /// <summary>Takes effect at the end of the frame; the scripts destroy objects only, not components.</summary>
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var map = new Dictionary<Object, Object>();
            // In this stub only a GameObject can be cloned, and a component passed in fails this
            // cast. Unity clones the component's whole object and returns the matching component
            // of the copy.
            GameObject copy = CloneTree((GameObject)original, null, map);
            foreach (Object clone in map.Values.Where(c => c is Component && !(c is Transform)))
                for (Type t = clone.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(clone) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(clone, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            Engine.Awaken(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components.Where(c => !(c is Transform))) {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(clone);
                if (clone is Behaviour b) Engine.behaviours.Add(b);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.ToArray()) CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Behaviours of active objects only.</summary>
        public static T FindObjectOfType<T>() where T : Behaviour =>
            Engine.behaviours.OfType<T>().FirstOrDefault(b => b.gameObject.activeInHierarchy);

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.ownScene = Engine.dontDestroy;
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal Scene ownScene;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            ownScene = Engine.loading ?? SceneManager.GetActiveScene();
            Engine.all.Add(this);
        }

        public GameObject gameObject => this;
        public Scene scene => transform.root.gameObject.ownScene;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) {
            activeSelf = value;
            if (value) Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) {
            foreach (RequireComponent r in type.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            Engine.Awaken(this);
            return c;
        }

        /// <summary>Calls the named method on every script of this object that has it.</summary>
        internal void SendMessage(string methodName, object value = null) {
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                Engine.Call(m, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public virtual bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started;

        /// <summary>Runs the routine to its first yield at once, then once a frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            c.Advance();
            if (!c.done) Engine.coroutines.Add(c);
            return c;
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component, IEnumerable {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 position {
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
        /// <summary>
        /// This stub has only a setter. In Unity, localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        /// <summary>A child takes its parent's scene, as in the engine.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true) {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) {
                position = world;
                localRotation = newParent == null ? worldRotation : Quaternion.Inverse(newParent.rotation) * worldRotation;
            }
        }
    }
}
