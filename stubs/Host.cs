// Stand-in for the Unity player loop, not the engine itself: scenes, frames, coroutines and the
// host's entry. Time moves a fixed step each frame, so every run comes out the same.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's entry, a stand-in's own and not Unity's: the example and the tests register the
    /// scene builders here, load the first scene and run the frames.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Each frame advances time by exactly this step; in Unity the frame time follows the real
        /// clock and varies.
        /// </summary>
        internal const double FrameStep = 0.02;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static AsyncOperation loading;
        internal static string nextScene;
        internal static bool building;
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static int frameCount;
        private static double time;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Ends whatever ran before and loads the first scene.</summary>
        public static void LoadFirstScene(string name)
        {
            frameCount = 0;
            time = 0;
            loading = null;
            nextScene = null;
            Load(name);
        }

        /// <summary>
        /// The animators are evaluated for the last frame and the input typed after it, then the
        /// scene asked for in the last frame, Start for the scripts that have not started, Update,
        /// the due coroutines, then the objects destroyed in this frame go.
        /// </summary>
        public static void RunFrame()
        {
            frameCount++;
            time = frameCount * FrameStep;
            foreach (var animator in objects.SelectMany(o => o.components).OfType<Animator>())
            {
                animator.evaluated = animator.enabled && animator.gameObject.activeInHierarchy;
            }
            loading?.Advance();
            if (nextScene != null)
            {
                Load(nextScene);
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (coroutines.Contains(coroutine) && frameCount > coroutine.afterFrame && time + 1e-6 >= coroutine.resumeAt)
                {
                    Step(coroutine);
                }
            }
            foreach (var gameObject in destroyQueue.ToArray())
            {
                Remove(gameObject);
            }
            destroyQueue.Clear();
        }

        internal static void Wake(GameObject gameObject)
        {
            if (building || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object[] args)
        {
            var method = owner.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var coroutine = new Coroutine { owner = owner, methodName = methodName, routine = (IEnumerator)method.Invoke(owner, BindingFlags.DoNotWrapExceptions, null, args, null) };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.afterFrame = frameCount;
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
        }

        private static bool Runs(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>
        /// Only Awake, Start and Update are called here, looked up by name with no parameters;
        /// Unity also sends OnEnable, OnDisable, FixedUpdate, LateUpdate, OnDestroy and other
        /// messages, which never run in this stub.
        /// </summary>
        private static void Call(MonoBehaviour behaviour, string methodName)
            => behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);

        private static void Load(string name)
        {
            nextScene = null;
            foreach (var gameObject in objects.ToArray())
            {
                Remove(gameObject);
            }
            Debug.Log("[scene] " + name);
            building = true;
            // A name that was never registered throws here; Unity instead logs an error and loads
            // nothing.
            scenes[name]();
            building = false;
            foreach (var gameObject in objects.ToArray())
            {
                if (gameObject.transform.parent is null)
                {
                    Wake(gameObject);
                }
            }
        }

        private static void Remove(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.transform.parent?.children.Remove(gameObject.transform);
            foreach (var child in gameObject.transform.children.ToArray())
            {
                Remove(child.gameObject);
            }
            gameObject.destroyed = true;
            foreach (var component in gameObject.components)
            {
                component.destroyed = true;
            }
            objects.Remove(gameObject);
            behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, gameObject));
            coroutines.RemoveAll(c => ReferenceEquals(c.owner.gameObject, gameObject));
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal int afterFrame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate
    {
    }

    /// <summary>A scene loading over frames: progress climbs to 0.9, then the scene opens once activation is allowed.</summary>
    public class AsyncOperation
    {
        private readonly string sceneName;
        private int frames;

        internal AsyncOperation(string sceneName) => this.sceneName = sceneName;

        public bool allowSceneActivation { get; set; } = true;

        public float progress { get; private set; }

        internal void Advance()
        {
            if (progress >= 0.9f && allowSceneActivation)
            {
                Host.loading = null;
                Host.nextScene = sceneName;
            }
            else
            {
                // Progress here rises 0.1 per frame to 0.9 whatever the scene, unlike Unity, where
                // it follows the real loading work.
                progress = Math.Min(0.9f, ++frames / 10f);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime => (float)Host.FrameStep;

        public static float fixedDeltaTime => (float)Host.FrameStep;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Before the next frame the scene's objects go and the named scene is built.</summary>
        public static void LoadScene(string sceneName) => Host.nextScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => Host.loading = new AsyncOperation(sceneName);
    }
}
