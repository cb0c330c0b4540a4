// stand-in for unity's addressables and scene management: not the packages,
// a scene load only rises over a few frames and carries the scene's name
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.AddressableAssets
{
    // the scene's address; here the scene's name
    public class AssetReference
    {
        public AssetReference(string guid)
        {
            AssetGUID = guid;
        }

        public string AssetGUID { get; }
    }

    public static class Addressables
    {
        // part of a load done each frame
        private const float progressPerFrame = 0.25f;

        internal static readonly List<Operation<SceneInstance>> loading = new List<Operation<SceneInstance>>();

        /// <summary>
        /// The mode is ignored, so scenes already loaded stay loaded, unlike Unity's Single mode,
        /// which closes them.
        /// </summary>
        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(AssetReference scene, LoadSceneMode mode)
        {
            var operation = new Operation<SceneInstance>
            {
                result = new SceneInstance { Scene = new Scene { name = scene.AssetGUID } }
            };
            loading.Add(operation);
            return new AsyncOperationHandle<SceneInstance>(operation);
        }

        // releases the handle: the scene is unloaded
        public static void UnloadSceneAsync(AsyncOperationHandle<SceneInstance> handle)
        {
            var operation = handle.operation;
            operation.released = true;
            if (!loading.Remove(operation))
                SceneManager.loadedScenes.Remove(operation.result.Scene.name);
        }

        // advances the loads under way, once a frame
        internal static void Update()
        {
            foreach (var operation in loading.ToArray())
            {
                operation.percent += progressPerFrame;
                if (operation.percent < 1f)
                    continue;
                loading.Remove(operation);
                SceneManager.loadedScenes.Add(operation.result.Scene.name);
                operation.done = true;
                operation.completed?.Invoke(new AsyncOperationHandle<SceneInstance>(operation));
            }
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal class Operation<TObject>
    {
        internal float percent;
        internal bool done;
        internal bool released;
        internal TObject result;
        internal Action<AsyncOperationHandle<TObject>> completed;
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly Operation<TObject> operation;

        internal AsyncOperationHandle(Operation<TObject> operation)
        {
            this.operation = operation;
        }

        public float PercentComplete => operation.percent;
        public bool IsDone => operation.done;
        public TObject Result => operation.result;

        public bool IsValid() => operation != null && !operation.released;

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => operation.completed += value;
            remove => operation.completed -= value;
        }
    }
}

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
        public Scene Scene { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded => SceneManager.loadedScenes.Contains(name);
    }

    public static class SceneManager
    {
        internal static readonly List<string> loadedScenes = new List<string>();
        private static Scene activeScene;

        /// <summary>
        /// Unity's version returns false and changes nothing for a scene that is not loaded; this
        /// one sets any scene.
        /// </summary>
        public static void SetActiveScene(Scene scene) => activeScene = scene;
        public static Scene GetActiveScene() => activeScene;
        public static Scene GetSceneByName(string name) => new Scene { name = name };

        internal static void Reset()
        {
            loadedScenes.Clear();
            activeScene = default;
        }
    }
}
