/*
 * Stand-in for the engine's player: the levels and their frame loop, message calls by name, the
 * clock and the log. The example registers a builder for each level and drives the frames.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float wake;
        }

        /// <summary>A builder for each level, by name: it creates the level's objects.</summary>
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        /// <summary>The loaded level's objects, in creation order.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        static string next;
        /// <summary>Set by Quit: the loop ends.</summary>
        public static bool quit;
        internal static int frame;

        public static void LoadLevel(string name) => next = name;

        public static void Quit()
        {
            Send("OnApplicationQuit", false);
            quit = true;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused) => Send("OnApplicationPause", true, paused);

        /// <summary>One frame: Start where due, a fixed step, Update, coroutines, OnGUI, then a requested load.</summary>
        public static void Frame()
        {
            frame++;
            foreach (Component c in components.ToList().Where(c => !c.started && c.gameObject.activeInHierarchy))
            {
                c.started = true;
                Call(c, "Start");
            }
            Send("FixedUpdate", true);
            Physics.Step();
            Send("Update", true);
            foreach (Routine r in routines.ToList().Where(r => r.wake <= Time.realtimeSinceStartup))
            {
                if (routines.Contains(r))
                {
                    Resume(r);
                }
            }
            GUI.drawn.Clear();
            Send("OnGUI", true);
            Input.clicked = false;
            Input.touches = new Touch[0];
            if (next != null)
            {
                Load(next);
            }
        }

        static void Load(string name)
        {
            next = null;
            foreach (Component c in components.Where(c => c.awake).ToList())
            {
                Call(c, "OnDestroy");
            }
            objects.ForEach(o => o.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            objects.Clear();
            components.Clear();
            routines.Clear();
            building = true;
            levels[name]();
            building = false;
            foreach (Component c in components.ToList())
            {
                c.Refresh();
            }
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (r.body.MoveNext())
            {
                r.wake = Time.realtimeSinceStartup + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
                routines.Add(r);
            }
        }

        static void Send(string message, bool activeOnly, params object[] args)
        {
            foreach (Component c in components.ToList().Where(c => !activeOnly || c.gameObject.activeInHierarchy))
            {
                Call(c, message, args);
            }
        }

        /// <summary>Calls the message method of that name, whatever its access, declared on the component's class or a base.</summary>
        internal static void Call(Component c, string message, params object[] args)
        {
            if (!messages.TryGetValue((c.GetType(), message), out MethodInfo m))
            {
                for (Type t = c.GetType(); m == null && t != typeof(Component); t = t.BaseType)
                {
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                }
                messages[(c.GetType(), message)] = m;
            }
            try
            {
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    /// <summary>The loop's own clock: each frame lasts one fixed step of 0.02 s.</summary>
    public static class Time
    {
        public static float deltaTime => 0.02f;
        public static float realtimeSinceStartup => Application.frame * 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}
