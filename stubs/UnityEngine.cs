// Stand-in for the Unity engine: only the members that the game's scripts call, behaving as Unity
// documents them, plus what the start needs to drive it: Application.RunFrame, Input.PressKey,
// Application.levelToLoad and Application.quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T component = new T();
            component.gameObject = this;
            Application.behaviours.Add(component);
            return component;
        }
    }

    public struct Vector3
    {
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject;
        public Transform transform = new Transform();
        internal bool started;
        List<Coroutine> routines = new List<Coroutine>();

        // Unity finds Start and Update by name; an IEnumerator Start runs as a coroutine.
        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null && info.Invoke(this, null) is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            routines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void Frame()
        {
            Coroutine[] running = routines.ToArray();
            Call("Update");
            // Newest first, so that one waiting for a nested routine resumes in the frame it ends.
            for (int i = running.Length - 1; i >= 0; i--)
            {
                running[i].Step();
            }
            routines.RemoveAll(c => c.done);
        }
    }

    public class Coroutine
    {
        IEnumerator routine;
        double resumeAt;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // Runs the routine on to its next yield once what it waits for is over.
        internal void Step()
        {
            Coroutine inner = routine.Current as Coroutine;
            // A millionth of a second of slack, as float frame lengths seldom add up to a wait exactly.
            if (done || Time.time < resumeAt - 1e-6 || (inner != null && !inner.done))
            {
                return;
            }
            done = !routine.MoveNext();
            if (routine.Current is WaitForSeconds wait)
            {
                resumeAt = Time.time + wait.seconds;
            }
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

    public static class Time
    {
        public static float timeScale = 1.0f;
        public static float deltaTime;
        internal static double time;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static KeyCode? pressed, down;

        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        internal static void NextFrame()
        {
            down = pressed;
            pressed = null;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down == key;
        }
    }

    public static class Application
    {
        public static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        public static string levelToLoad;
        public static bool quitting;

        public static void LoadLevel(string name)
        {
            levelToLoad = name;
        }

        public static void Quit()
        {
            quitting = true;
        }

        // One frame: Start for the newly active, then Update and the coroutines of the active.
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeSelf && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.gameObject.activeSelf && behaviour.started)
                {
                    behaviour.Frame();
                }
            }
        }
    }

    // A blank placeholder: no sound file ships.
    public class AudioClip : Object
    {
    }

    // No sound device: a played clip is written as a line.
    public static class AudioSource
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("sound: " + clip.name);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1.0f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color yellow { get { return new Color(1, 0.92156863f, 0.015686275f); } }
        public static Color red { get { return new Color(1, 0, 0); } }

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }

    // Unity's log, not the screen.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text = "";
    }

    public class Image
    {
        float fill = 1.0f;

        // Kept between 0 and 1, as Unity keeps it.
        public float fillAmount
        {
            get { return fill; }
            set { fill = Math.Clamp(value, 0, 1); }
        }

        public Color color = new Color(1, 1, 1);
    }
}
