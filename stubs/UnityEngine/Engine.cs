// Stand-in for the Unity engine's player loop: the build list, scene loading, the messages sent to
// each MonoBehaviour by name, coroutines, deferred destruction and a plain physics step. The start
// program fills buildList and calls Boot and Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StartApp;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<(string name, Action build)> buildList = new List<(string, Action)>();
        public static int activeScene = -1;
        public static bool quit;
        internal static int pendingScene = -1, frameCount;
        internal static bool building;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Forgets every object and setting of an earlier run, opens the PlayerPrefs file and loads
        /// scene 0.
        /// </summary>
        public static void Boot(string prefsFile)
        {
            objects.ForEach(o => { o.destroyed = true; o.components.ForEach(c => c.destroyed = true); });
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            touching.Clear();
            StartAppWrapper.banners.Clear();
            Advertisement.isInitialized = false;
            Advertisement.showResult = ShowResult.Finished;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.acceleration = Vector3.zero;
            quit = false;
            PlayerPrefs.Open(prefsFile);
            Load(0);
        }

        public static void Frame(float step)
        {
            frameCount++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += step;
            foreach (Component c in LiveComponents())
                if (!c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            Broadcast("FixedUpdate");
            StepPhysics();
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
                else if (c.steppedFrame != frameCount && (c.waitingFor is WaitForSeconds ? Time.time >= c.resumeAt : !(c.waitingFor is Coroutine inner) || inner.done))
                    Step(c);
            }
            Broadcast("OnGUI");
            Input.keysDown.Clear();
            DestroyDue();
            if (pendingScene >= 0)
                Load(pendingScene);
        }

        internal static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            try
            {
                if (c.routine.MoveNext())
                {
                    c.waitingFor = c.routine.Current;
                    if (c.waitingFor is WaitForSeconds w)
                        c.resumeAt = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            c.done = true;
            coroutines.Remove(c);
        }

        public static List<Component> LiveComponents() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        static void Broadcast(string message) => LiveComponents().ForEach(c => Send(c, message));

        /// <summary>
        /// Calls the named method, if the component's type has one, on a live and active component; an
        /// exception is logged and the frame goes on.
        /// </summary>
        static void Send(Component c, string message, object arg = null)
        {
            // This stub never reads Behaviour.enabled, so a disabled script still gets Start,
            // FixedUpdate, Update and OnGUI; Unity skips those messages for a disabled behaviour.
            if (!(c is MonoBehaviour) || c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!methods.TryGetValue((c.GetType(), message), out MethodInfo m))
                methods[(c.GetType(), message)] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Awaken(GameObject g)
        {
            foreach (GameObject part in Tree(g).ToList())
                if (part.activeInHierarchy)
                    part.components.ToList().ForEach(Awaken);
        }

        internal static void Awaken(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            Send(c, "OnEnable");
        }

        static void DestroyDue()
        {
            // Objects destroyed here get no OnDisable or OnDestroy message, unlike Unity, which
            // sends them to the scripts of an object it destroys.
            foreach (var due in destroyQueue.Where(d => d.at <= Time.time).ToList())
            {
                destroyQueue.Remove(due);
                if (due.obj is GameObject g)
                {
                    foreach (GameObject part in Tree(g).ToList())
                    {
                        objects.Remove(part);
                        part.destroyed = true;
                        part.components.ForEach(c => c.destroyed = true);
                    }
                    g.transform.SetParent(null);
                }
                else if (due.obj is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
        }

        /// <summary>
        /// Drops the scene's objects but those kept by DontDestroyOnLoad, builds the next scene, then
        /// wakes its active objects.
        /// </summary>
        static void Load(int index)
        {
            pendingScene = -1;
            objects.Where(o => o.transform.parent == null && !o.kept).ToList().ForEach(o => destroyQueue.Add((o, float.MinValue)));
            DestroyDue();
            activeScene = index;
            int first = objects.Count;
            building = true;
            buildList[index].build();
            building = false;
            objects.Skip(first).Where(o => o.transform.parent == null).ToList().ForEach(Awaken);
            DestroyDue();
        }

        /// <summary>
        /// Rigidbodies move by their velocity; each pair of boxes that starts to overlap, one of them
        /// with a Rigidbody, gets OnTriggerEnter when either is a trigger and OnCollisionEnter otherwise.
        /// </summary>
        static void StepPhysics()
        {
            List<Component> live = LiveComponents();
            // Only drag changes velocity here, with no gravity, unlike Unity, where a Rigidbody
            // that uses gravity falls; overlap is also tested on boxes sized by localScale rather
            // than on each collider's own shape.
            foreach (Rigidbody rb in live.OfType<Rigidbody>())
            {
                rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * Time.deltaTime);
                rb.transform.position += rb.velocity * Time.deltaTime;
            }
            List<Collider> colliders = live.OfType<Collider>().ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)
                        continue;
                    Vector3 d = a.transform.position - b.transform.position, size = (a.transform.localScale + b.transform.localScale) / 2;
                    // Pairs that separate get no OnTriggerExit or OnCollisionExit, and pairs that
                    // stay touching get no Stay message, though Unity sends both.
                    if (Math.Abs(d.x) >= size.x || Math.Abs(d.y) >= size.y || Math.Abs(d.z) >= size.z)
                        touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        a.gameObject.components.ToList().ForEach(c => Send(c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)b : new Collision(b)));
                        b.gameObject.components.ToList().ForEach(c => Send(c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)a : new Collision(a)));
                    }
                }
        }
    }
}
