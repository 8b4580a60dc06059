// A plain stand-in for the Unity engine, not the engine: objects, components, the frame loop.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// This tests only for a null reference; Unity's operator also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return gameObject.GetComponents<T>();
        }

        // The object itself and all its children, active or not.
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> found = new List<T>(GetComponents<T>());
            foreach (Transform child in transform.children)
                found.AddRange(child.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        // Calls the method of that name, public or not, if the component has one.
        internal void Call(string name, object[] args)
        {
            MethodInfo m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(this, args);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<IEnumerator> routines = new List<IEnumerator>();

        // Runs the routine up to its first yield at once, as Unity does.
        public void StartCoroutine(IEnumerator routine)
        {
            routines.Add(routine);
            Engine.Step(this, routine);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public void SetActive(bool value)
        {
            if (active && !value)
            {
                active = false;
                foreach (MonoBehaviour b in GetComponents<MonoBehaviour>())
                    b.routines.Clear();
                SendMessage("OnDisable");
            }
            // Reactivating only sets the flag and sends no OnEnable, while Unity sends it.
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            T[] all = GetComponents<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
                if (c is T)
                    found.Add((T)c);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            // Unity defers Awake on an inactive object until that object is activated; here Awake
            // is skipped for good, and no OnEnable is sent either.
            if (active)
                c.Call("Awake", new object[0]);
            return c;
        }

        public void SendMessage(string name)
        {
            // A name that no component has is ignored silently; Unity's default SendMessage logs
            // an error when there is no receiver.
            foreach (Component c in components.ToArray())
                c.Call(name, new object[0]);
        }

        public void SendMessage(string name, object value)
        {
            foreach (Component c in components.ToArray())
                c.Call(name, new object[] { value });
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value)
                    value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get
            {
                Vector3 p = localPosition;
                // Rotation is ignored; Unity's position also applies each parent's rotation.
                for (Transform t = parent; t; t = t.parent)
                    p = new Vector3(p.x * t.localScale.x, p.y * t.localScale.y, p.z * t.localScale.z) + t.localPosition;
                return p;
            }
        }
    }

    // The engine's loop: the example and the tests call Frame for each frame they run.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();

        // deltaTime is real time; Time.deltaTime gets it scaled by Time.timeScale. Coroutines go
        // first, so that one started in this frame waits for the next.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (MonoBehaviour b in Behaviours())
            {
                // Unity resumes coroutines after the Update calls, not before them as here.
                foreach (IEnumerator r in b.routines.ToArray())
                {
                    WaitForSeconds w = r.Current as WaitForSeconds;
                    if (w != null)
                        w.seconds -= Time.deltaTime;
                    if (w == null || w.seconds <= 0)
                        Step(b, r);
                }
            }
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started)
                {
                    b.started = true;
                    b.Call("Start", new object[0]);
                }
            }
            foreach (MonoBehaviour b in Behaviours())
                b.Call("Update", new object[0]);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            // Only each object's own flag is checked; Unity also skips behaviours whose parent is
            // inactive.
            foreach (GameObject o in objects.ToArray())
                if (o.activeSelf)
                    found.AddRange(o.GetComponents<MonoBehaviour>());
            return found;
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (!routine.MoveNext())
                owner.routines.Remove(routine);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
