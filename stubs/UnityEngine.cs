// stand-in for the unity engine: not the engine, only what the game's scripts use
// and the engine's side that runs them (components, coroutines, frames)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AddressableAssets;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    #region objects
    public class Object
    {
        internal bool destroyed;

        // destroys the object's components: OnDisable, OnDestroy, their coroutines stop
        public static void Destroy(GameObject gameObject)
        {
            // Destruction happens at once here, unlike Unity, which completes it after the current
            // frame's updates.
            gameObject.Destroy();
        }

        // as in unity, a destroyed object counts as false
        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        private readonly List<MonoBehaviour> components = new List<MonoBehaviour>();

        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            EngineLoop.objects.Add(this);
        }

        // calls Awake and OnEnable now, Start before the next frame
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs even on an inactive object here, unlike Unity, which waits until the
            // object is activated.
            component.Call("Awake");
            if (activeSelf)
                component.Call("OnEnable");
            EngineLoop.starting.Add(component);
            return component;
        }

        /// <summary>
        /// Deactivating leaves the coroutines running here, unlike Unity, which stops an inactive
        /// object's coroutines.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            activeSelf = value;
            foreach (var component in components)
                component.Call(value ? "OnEnable" : "OnDisable");
        }

        internal void Destroy()
        {
            foreach (var component in components)
            {
                EngineLoop.starting.Remove(component);
                EngineLoop.coroutines.RemoveAll(coroutine => coroutine.owner == component);
                if (activeSelf)
                    component.Call("OnDisable");
                component.Call("OnDestroy");
            }
            components.Clear();
            destroyed = true;
            EngineLoop.objects.Remove(this);
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        public static void print(object message) => Debug.Log(message);

        // runs the routine to its first yield now, then a step each frame
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        // the engine calls the scripts' callbacks by name, private ones too
        internal void Call(string callback) =>
            GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, null);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
    #endregion

    #region frames and coroutines
    // the player loop: the host runs the game one frame a call
    public static class EngineLoop
    {
        // game time a frame takes at a time scale of 1
        private const float frameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // pending starts, a step of every coroutine, then the scene loads under way
        public static void RunFrame()
        {
            foreach (var behaviour in starting.ToArray())
            {
                starting.Remove(behaviour);
                behaviour.Call("Start");
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine))
                    coroutine.Step();
            }
            Addressables.Update();
            Time.time += frameTime * Time.timeScale;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        private Func<bool> ready;

        internal void Step()
        {
            if (ready != null && !ready())
                return;
            if (!routine.MoveNext())
            {
                EngineLoop.coroutines.Remove(this);
                return;
            }
            // yield null waits a frame
            ready = (routine.Current as YieldInstruction)?.Ready();
        }
    }

    public abstract class YieldInstruction
    {
        // called when yielded: tells each frame after whether the coroutine goes on
        internal abstract Func<bool> Ready();
    }

    // counts game time
    public sealed class WaitForSeconds : YieldInstruction
    {
        private readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal override Func<bool> Ready()
        {
            var end = Time.time + seconds;
            return () => Time.time >= end;
        }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        internal override Func<bool> Ready() => predicate;
    }
    #endregion

    #region engine values
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
    }

    // the host presses and releases keys
    public static class Input
    {
        public static bool anyKey { get; set; }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    // the host fills the display's resolutions
    public static class Screen
    {
        public static Resolution[] resolutions { get; set; } = new Resolution[0];
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        // the game's version, from the project's settings
        public static string version { get; set; } = "";

        // ends the game as unity does: every object is destroyed, scenes are gone,
        // and the engine is as new for the next start
        public static void Quit()
        {
            foreach (var gameObject in EngineLoop.objects.ToArray())
                Object.Destroy(gameObject);
            Addressables.loading.Clear();
            SceneManager.Reset();
            Time.time = 0f;
            Time.timeScale = 1f;
            Input.anyKey = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }
    #endregion
}
