// Stand-in for Unity, written for this game: objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

    public class Object {
        public string name;

        // Host-side: true once Destroy has taken it.
        public bool destroyed { get; private set; }

        /// <summary>
        /// Takes effect within this call, unlike Unity, which destroys objects only after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj) {
            if (obj is GameObject gameObject) {
                gameObject.transform.Siblings().Remove(gameObject.transform);
                Gone(gameObject);
            } else if (obj is Component component) {
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void Gone(GameObject gameObject) {
            gameObject.destroyed = true;
            foreach (Transform child in gameObject.transform.children) Gone(child.gameObject);
        }

        // A deep copy of the prefab in the scene: each component copied member by member.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            // Field values are copied as they are, so a reference to an object inside the original
            // still points there; Unity points such references at the copy's own objects.
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform))) {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public
                        | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        field.SetValue(clone, field.GetValue(component));
                    }
                }
                copy.Add(clone);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        // Host-side: the first active component of that type in the scene.
        public static T FindObjectOfType<T>() where T : Component =>
            GameObject.All().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object {
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
        /// in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed
            && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // A new object joins the current scene.
        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.roots.Add(transform);
        }

        // Host-side: an object kept out of the scene (not updated, not found) until it is instantiated.
        public static GameObject Prefab(string name) {
            var prefab = new GameObject(name);
            SceneManager.roots.Remove(prefab.transform);
            return prefab;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component) {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => All().FirstOrDefault(g => g.name == name);

        // Host-side.
        public static GameObject[] FindGameObjectsWithTag(string tag) => All().Where(g => g.tag == tag).ToArray();

        // Every active object of the scene, parents before their children.
        internal static List<GameObject> All() {
            var all = new List<GameObject>();
            foreach (Transform root in SceneManager.roots) Walk(root, all);
            return all;
        }

        static void Walk(Transform transform, List<GameObject> all) {
            if (!transform.gameObject.activeSelf) return;
            all.Add(transform.gameObject);
            foreach (Transform child in transform.children) Walk(child, all);
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Host-side setter: the child keeps its local position, rotation and scale.
        public Transform parent {
            get => parentTransform;
            set {
                Siblings().Remove(this);
                parentTransform = value;
                Siblings().Add(this);
            }
        }

        internal List<Transform> Siblings() => parentTransform?.children ?? SceneManager.roots;

        public Vector3 position {
            // The parent's scale is left out here, whereas Unity scales localPosition by the
            // parents' scales.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        // Moves along its own rotation.
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void Rotate(float x, float y, float z) => localRotation *= Quaternion.Euler(x, y, z);

        public void LookAt(Vector3 point) {
            if ((point - position).magnitude > 0) rotation = Quaternion.LookRotation(point - position);
        }
    }

    public class AudioSource : Behaviour {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component {
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
