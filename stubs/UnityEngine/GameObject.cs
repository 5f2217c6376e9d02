// Stand-in for the Unity engine, not Unity itself: game objects, their components and the
// behaviours that the host (Engine) drives. Transform keeps one rotation: it does not compose its
// parents' transforms, so rotation and localRotation are the same value, and a child stands where
// it is put.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
            Engine.scene.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Renderer renderer => GetComponent<Renderer>();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
            {
                return;
            }
            activeSelf = value;
            // Only this object's own behaviours get OnEnable or OnDisable here, whereas Unity also
            // sends them to behaviours on children whose active state changes.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().Where(b => b.awake && b.enabled))
            {
                behaviour.Send(value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable wait for the next frame of Engine.Run here, whereas Unity sends
            // them during AddComponent on an active object.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene.Find(g => g.activeInHierarchy && g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.activeInHierarchy && g.tag == tag);

        // Unity's messages: the behaviours' own methods found by name, private ones too.
        internal void SendMessage(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, argument);
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Renderer renderer => GetComponent<Renderer>();

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled != value && this is MonoBehaviour behaviour && behaviour.awake && gameObject.activeInHierarchy)
                {
                    behaviour.Send(value ? "OnEnable" : "OnDisable");
                }
                isEnabled = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;
        readonly List<Coroutine> coroutines = new List<Coroutine>();

        class Coroutine
        {
            public IEnumerator routine;
            public float due;
        }

        internal void Send(string message, params object[] arguments)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }

        // As in Unity, a coroutine runs at once up to its first yield.
        public void StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        /// <summary>
        /// Coroutines on an inactive object only wait here and continue once it is active again,
        /// whereas Unity stops them when the object is deactivated.
        /// </summary>
        internal void ResumeCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutines.Contains(coroutine) && Time.time >= coroutine.due)
                {
                    Resume(coroutine);
                }
            }
        }

        void Resume(Coroutine coroutine)
        {
            if (coroutine.routine.MoveNext())
            {
                // A yield of anything other than WaitForSeconds is due at once, so a coroutine
                // started in Update resumes in that same frame's pass. In Unity it waits for the
                // next frame.
                coroutine.due = Time.time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            }
            else
            {
                coroutines.Remove(coroutine);
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform FindChild(string name) => children.Find(child => child.gameObject.name == name);

        public void Translate(Vector3 translation)
        {
            position += rotation * translation;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            rotation = rotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        }

        public Vector3 InverseTransformPoint(Vector3 point) => Quaternion.Inverse(rotation) * (point - position);

        // Like Unity's default, the object itself and its active descendants.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            if (!gameObject.activeInHierarchy)
            {
                return new T[0];
            }
            return gameObject.components.OfType<T>().Concat(children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();
    }
}
