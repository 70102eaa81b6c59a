// Plain stand-in for the Unity engine: objects, components, scripts and the frame loop,
// only the members that src/ and the host example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal virtual bool Alive => true;

        // A destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b) =>
            a is null || !a.Alive ? b is null || !b.Alive : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        /// <summary>Clones the object and its components with their current field values.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, child objects are not copied, fields pointing at the original or its
            // components are not redirected to the clone, and no Awake or OnEnable runs.
            GameObject copia = new GameObject(original.name) { tag = original.tag };
            copia.SetActive(original.activeSelf);
            copia.transform.position = position;
            copia.transform.rotation = rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clon = (Component)c.MemberwiseClone();
                clon.gameObject = copia;
                if (clon is MonoBehaviour m) m.started = false;
                copia.components.Add(clon);
            }
            return copia;
        }

        /// <summary>Takes effect at the end of the frame, or after that many seconds of game time.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() =>
            Host.Active().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        internal override bool Alive => !destroyed;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag; unlike Unity, no OnEnable or OnDisable message is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Active().Where(g => g.tag == tag).ToArray();
        public static GameObject Find(string name) => Host.Active().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Alive => gameObject.Alive;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        /// <summary>
        /// Unlike Unity, position is world space alone: it does not move with the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.time + time));

        public void StartCoroutine(IEnumerator routine) => Host.Step(this, routine);

        // Messages are private methods found by name; a script's exception is logged and the frame goes on.
        internal void Send(string message, object arg = null)
        {
            MethodInfo m = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e)
            {
                Debug.LogError($"{GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }

    /// <summary>What the host program calls: registers and loads scenes and plays frames.</summary>
    public static class Host
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        public static bool quit;
        internal static string pendingScene;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        public static List<GameObject> Active() => objects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        /// <summary>Takes the object out of the scene: a prefab is never updated, found or collided.</summary>
        public static GameObject Prefab(GameObject g)
        {
            objects.Remove(g);
            return g;
        }

        /// <summary>Every scene object goes and the scene registered under that name is built.</summary>
        public static void Load(string name)
        {
            objects.ForEach(g => g.destroyed = true);
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            touching.Clear();
            pendingScene = null;
            scene = name;
            scenes[name]();
        }

        /// <summary>Plays one frame of 1/60 s times Time.timeScale.</summary>
        public static void Frame()
        {
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            if (Time.deltaTime > 0) Physics();
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) b.Send("Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) i.owner.Send(i.method);
            }
            foreach (var c in coroutines.Where(c => c.due <= Time.time).ToList())
            {
                coroutines.Remove(c);
                if (c.owner && c.owner.gameObject.activeInHierarchy) Step(c.owner, c.routine);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) b.Send("LateUpdate");
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(d);
                d.obj.destroyed = true;
                objects.Remove(d.obj);
            }
            Input.pressed.Clear();
            if (pendingScene != null) Load(pendingScene);
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            // Unlike Unity, where yield return null resumes on the next frame, a routine yielding
            // anything but WaitForSeconds is due at once and, if started in Update, resumes in the
            // same frame.
            if (routine.MoveNext())
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
        }

        static List<MonoBehaviour> Behaviours() => Active().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void Send(GameObject g, string message, object arg)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) b.Send(message, arg);
        }

        // Rigidbodies move by their velocity; every pair of overlapping boxes gets its messages, with no response.
        static void Physics()
        {
            List<GameObject> actius = Active();
            foreach (Rigidbody2D rb in actius.SelectMany(g => g.components.OfType<Rigidbody2D>()))
                rb.transform.position += (Vector3)rb.velocity * Time.deltaTime;
            List<BoxCollider2D> cols = actius.SelectMany(g => g.components.OfType<BoxCollider2D>()).ToList();
            var ara = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    BoxCollider2D a = cols[i], b = cols[j];
                    Vector3 pa = a.transform.position, pb = b.transform.position;
                    // Unlike Unity, a pair overlaps and gets messages even with no Rigidbody2D on
                    // either side, rotation is ignored, no exit message is ever sent, and no
                    // gravity moves bodies.
                    if (Math.Abs(pa.x - pb.x) * 2 >= a.size.x + b.size.x || Math.Abs(pa.y - pb.y) * 2 >= a.size.y + b.size.y) continue;
                    ara.Add((a, b));
                    bool enter = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (enter) { Send(a.gameObject, "OnTriggerEnter2D", b); Send(b.gameObject, "OnTriggerEnter2D", a); }
                        Send(a.gameObject, "OnTriggerStay2D", b);
                        Send(b.gameObject, "OnTriggerStay2D", a);
                    }
                    else
                    {
                        Collision2D ab = new Collision2D { gameObject = b.gameObject }, ba = new Collision2D { gameObject = a.gameObject };
                        if (enter) { Send(a.gameObject, "OnCollisionEnter2D", ab); Send(b.gameObject, "OnCollisionEnter2D", ba); }
                        Send(a.gameObject, "OnCollisionStay2D", ab);
                        Send(b.gameObject, "OnCollisionStay2D", ba);
                    }
                }
            touching = ara;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }
}
