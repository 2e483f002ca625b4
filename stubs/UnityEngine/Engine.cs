// A plain stand-in of the Unity engine: input, time, the log, level loads, and the loop that runs the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Input
    {
        // Set by the host.
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static int loadedLevel;

        // The level that the game asked to load, recorded for the host; null until then.
        public static int? levelToLoad;

        public static void LoadLevel(int index) { levelToLoad = index; }
    }

    // There is no physics world: a ray hits nothing.
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return new RaycastHit2D(); }
    }

    public struct RaycastHit2D
    {
        public float distance;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The engine's loop, for the host: one step is 0.02 s of Time.time.
    public static class Loop
    {
        static int steps;
        static readonly List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>>();

        // Empties the scene for the next run.
        public static void Reset()
        {
            GameObject.all.Clear();
            routines.Clear();
            Input.axes.Clear();
            Application.levelToLoad = null;
            Time.time = steps = 0;
        }

        // In play, each MonoBehaviour gets Awake once, then Start once, then FixedUpdate and Update every step.
        public static void Step()
        {
            for (bool again = true; again; )
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.awoken))
                {
                    b.awoken = again = true;
                    Call(b, "Awake", null);
                }
                foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled))
                {
                    b.started = again = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled)) Call(b, "FixedUpdate", null);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started && b.enabled)) Call(b, "Update", null);
            foreach (var routine in routines.Where(r => r.Key <= Time.time).ToList())
            {
                routines.Remove(routine);
                Resume(routine.Value);
            }
            Time.time = (float)(++steps * 0.02);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(o => o.inPlay).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
        }

        // Runs a coroutine up to its next yield; a WaitForSeconds holds it that long, anything else one step.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add(new KeyValuePair<float, IEnumerator>(Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
        }

        // Calls a message method, public or not, when the component has it.
        internal static void Call(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
