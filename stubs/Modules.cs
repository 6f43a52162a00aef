// Stand-in for UnityEngine's modules as the game's scripts call them: time, keyboard, log, quit,
// inspector attributes, plain sphere physics, animator, audio, particles, camera, gizmos and scene
// loading. Nothing is rendered or heard: what would be seen or played is printed or kept for `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public enum KeyCode { Space, Alpha1, Alpha2, Alpha3, Alpha4 }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    // Inspector marks only.
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    // A sphere of the stand-in's own radius around the object's position.
    public class Collider : Component
    {
        public bool isTrigger;
        public float radius = 0.5f;
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Move here only adds the motion and keeps y at or above 0. Unity's
        /// CharacterController.Move, by contrast, stops at other colliders and slides along them.
        /// </summary>
        public void Move(Vector3 motion)
        {
            var next = transform.position + motion;
            transform.position = new Vector3(next.x, Math.Max(next.y, 0), next.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal float mass = 1;
        internal Vector3 velocity;

        // A force over one physics step of 0.02 s.
        public void AddForce(Vector3 force) => velocity = velocity + force * (Engine.FrameTime / mass);

        // A loose body falls until it rests on the ground at height 0.
        internal void Step(float deltaTime)
        {
            if (isKinematic)
            {
                velocity = Vector3.zero;
                return;
            }
            velocity.y -= 9.81f * deltaTime;
            var next = transform.position + velocity * deltaTime;
            if (next.y <= 0)
            {
                next.y = 0;
                velocity = Vector3.zero;
            }
            transform.position = next;
        }
    }

    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal string trigger;
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Only the latest trigger name is kept and it is never cleared. Unity's Animator instead
        /// keeps each trigger that is set until a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => trigger = name;
        internal override string Describe()
            => "animator " + string.Join(" ", bools.Select(b => b.Key + "=" + b.Value)) + (trigger == null ? "" : " trigger " + trigger);
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Animation : Behaviour { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;
        public void PlayOneShot(AudioClip clip)
            => Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} plays {1} at pitch {2:F2}", name, clip.name, pitch));
    }

    public class ParticleSystem : Component
    {
        public void Play() => Console.WriteLine(name + " plays its effect at " + transform.position);
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawRay(Vector3 from, Vector3 direction) => Draw("ray from " + from + " along " + direction);
        public static void DrawSphere(Vector3 center, float radius) => Draw("sphere at " + center + " radius " + radius);
        public static void DrawWireSphere(Vector3 center, float radius) => Draw("wire sphere at " + center + " radius " + radius);
        public static void DrawLine(Vector3 from, Vector3 to) => Draw("line from " + from + " to " + to);
        static void Draw(string what) => Console.WriteLine("Gizmo: " + color + " " + what);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
