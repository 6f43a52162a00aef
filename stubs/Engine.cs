// Stand-in for the Unity player loop, and the small host-side API that the start in example/ and
// the tests use in place of the editor and the scene files: register scenes and load one, connect
// pads, press, release keys, hold sticks, run frames of 0.02 s, and print the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<Tween> tweens = new List<Tween>();
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static int sceneToLoad = -1;
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
        static readonly List<Pending> pending = new List<Pending>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static double time;
        static int frame;

        // An Invoke (method) or a coroutine (routine) waiting for its frame and its scaled time.
        class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public int frame;
            public double time;
        }

        public static void Reset()
        {
            foreach (var o in objects)
                o.destroyed = true;
            objects.Clear(); doomed.Clear(); tweens.Clear(); keysUp.Clear(); keysReleased.Clear();
            scenes.Clear(); pending.Clear(); touching.Clear(); Gamepad.pads.Clear();
            sceneToLoad = -1;
            QuitRequested = false;
            Time.timeScale = 1;
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        public static void ConnectPads(int count)
        {
            for (int i = 0; i < count; i++)
                Gamepad.pads.Add(new Gamepad());
        }

        // Seen by wasPressedThisFrame and GetKeyUp on the next frame.
        public static void Press(int pad, string button) => (button switch
        {
            "a" => Gamepad.all[pad].aButton,
            "b" => Gamepad.all[pad].bButton,
            "start" => Gamepad.all[pad].startButton,
            _ => throw new ArgumentException("no button " + button),
        }).pending = true;

        public static void ReleaseKey(KeyCode key) => keysReleased.Add(key);
        public static void HoldStick(int pad, Vector2 value) => Gamepad.all[pad].leftStick.value = value;

        // A prefab: an object kept out of the scene, for Instantiate to copy.
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !QuitRequested; i--)
                Frame();
        }

        // Everything but the objects kept by DontDestroyOnLoad goes, then the scene is built and
        // its new behaviours all get Awake.
        public static void Load(int index)
        {
            sceneToLoad = -1;
            foreach (var o in objects.Where(o => !Root(o).kept).ToList())
                Kill(o);
            scenes[index]();
            foreach (var behaviour in Live<MonoBehaviour>())
                Awake(behaviour);
        }

        public static void Show()
        {
            foreach (var o in objects.Where(o => InScene(o) && o.transform.parent == null).ToList())
                Print(o, 0);
        }

        static void Print(GameObject o, int depth)
        {
            if (!o.activeSelf)
                return;
            var line = new string(' ', depth * 2) + o.name + " " + o.transform.position;
            if (o.transform.localScale != Vector3.one)
                line += " scale " + o.transform.localScale;
            foreach (var text in o.components.Select(c => c.Describe()).Where(d => d != null))
                line += " " + text;
            Console.WriteLine(line);
            foreach (var child in o.transform.children)
                Print(child.gameObject, depth + 1);
        }

        static GameObject Root(GameObject o) => o.transform.parent == null ? o : Root(o.transform.parent.gameObject);
        static bool InScene(GameObject o) => !o.destroyed && !Root(o).prefab;

        // Components on the active objects of the scene, in the order they were made.
        internal static List<T> Live<T>()
            => objects.Where(o => InScene(o) && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Awake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            keysUp.Clear();
            keysUp.UnionWith(keysReleased);
            keysReleased.Clear();
            foreach (var pad in Gamepad.pads)
                foreach (var button in new[] { pad.aButton, pad.bButton, pad.startButton })
                {
                    button.wasPressedThisFrame = button.pending;
                    button.pending = false;
                }

            Physics();
            var behaviours = Live<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => !b.destroyed))
                Send(behaviour, "Update");

            foreach (var due in pending.Where(p => frame >= p.frame && time >= p.time - 1e-4).ToList())
            {
                pending.Remove(due);
                // Only destruction cancels a wait here, whereas in Unity deactivating the object
                // also stops its coroutines.
                if (due.owner.destroyed)
                    continue;
                if (due.routine == null)
                    Send(due.owner, due.method);
                else
                    Resume(due.owner, due.routine);
            }
            foreach (var tween in tweens.ToList())
                tween.Step(Time.deltaTime);

            Flush();
            if (sceneToLoad >= 0)
            {
                Load(sceneToLoad);
                Flush();
            }
        }

        static void Flush()
        {
            foreach (var o in doomed.ToList())
                Kill(o);
            doomed.Clear();
        }

        static void Kill(GameObject o)
        {
            foreach (var child in o.transform.children.ToList())
                Kill(child.gameObject);
            o.destroyed = true;
            o.components.ForEach(c => c.destroyed = true);
            // No OnDisable or OnDestroy is sent to the dying behaviours, unlike Unity.
            o.transform.Attach(null);
            objects.Remove(o);
        }

        // Bodies fall; then each pair of overlapping colliders, one of them a trigger, gets
        // OnTriggerEnter once, OnTriggerStay while they overlap and OnTriggerExit when they part.
        static void Physics()
        {
            foreach (var body in Live<Rigidbody>())
                body.Step(Time.deltaTime);
            var colliders = Live<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Colliders are spheres of the given radius and need no Rigidbody, unlike
                    // Unity, where trigger messages need a Rigidbody on one of the two.
                    if ((a.isTrigger || b.isTrigger) && (a.transform.position - b.transform.position).magnitude <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                        Touch(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2)))
                Touch(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Touch(Collider a, Collider b, string message)
        {
            foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, b);
            foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Send(behaviour, message, a);
        }

        internal static void Wait(MonoBehaviour owner, string method, IEnumerator routine, double seconds)
            => pending.Add(new Pending { owner = owner, method = method, routine = routine, frame = frame + 1, time = time + seconds });

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds its scaled time.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                Wait(owner, null, routine, routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a message by name, private or public; an exception is printed and the frame goes
        // on, as in Unity.
        static void Send(MonoBehaviour target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || method.GetParameters().Length != args.Length)
                return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + " in " + key.Item1.Name + "." + name + ": " + e.InnerException.Message);
            }
        }
    }
}
