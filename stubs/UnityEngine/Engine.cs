// Stand-in for the Unity engine, not Unity itself: the host's frame loop (Engine), its clock and
// the input that the host sets. Nothing is drawn, and a device does nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float frameTime = 1 / 60f;
        internal static readonly List<GameObject> scene = new List<GameObject>();

        // Plays frames of 1/60 s in Unity's order.
        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / frameTime); frame++)
            {
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awake))
                {
                    behaviour.awake = true;
                    behaviour.Send("Awake");
                    if (behaviour.enabled)
                    {
                        behaviour.Send("OnEnable");
                    }
                }
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled && !b.started))
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
                // Physics steps once per frame here and FixedUpdate is never sent, whereas Unity
                // runs both on a fixed timestep.
                Physics.Step();
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled))
                {
                    behaviour.Send("Update");
                }
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    behaviour.ResumeCoroutines();
                }
                foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.enabled))
                {
                    behaviour.Send("LateUpdate");
                }
                Time.time += Time.deltaTime;
            }
        }

        // Empties the scene and sets the clock and the input back.
        public static void Clear()
        {
            scene.Clear();
            Physics.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            Input.acceleration = Vector3.zero;
            Input.axes.Clear();
            Application.loadedLevelName = "";
        }

        static List<MonoBehaviour> Behaviours() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }

    public static class Time
    {
        public static float time;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime => Engine.frameTime * timeScale;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Input
    {
        public static Vector3 acceleration;
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            // Any axis name reads 0 until it is set, whereas Unity throws for an axis name that
            // its input settings do not define.
            axes.TryGetValue(axisName, out float value);
            return value;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
    }
}
