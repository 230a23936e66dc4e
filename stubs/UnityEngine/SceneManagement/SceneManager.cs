// Stand-in for UnityEngine.SceneManagement: scenes are built by builders that the host registers; loads happen at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Build indices follow registration order, and registering a name again moves it to the end.
    /// LoadSceneAsync completes at the next end-of-frame load, and an index outside the list
    /// throws, where Unity logs an error.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        static Scene active;
        internal static string pending;
        static AsyncOperation pendingOperation;

        public static void RegisterScene(string name, Action builder)
        {
            builders.RemoveAll(b => b.Key == name);
            builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            if (builders.FindIndex(b => b.Key == sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pending = sceneName;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(builders[sceneBuildIndex].Key);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(builders[sceneBuildIndex].Key);
        }

        internal static void LoadPending()
        {
            string name = pending;
            pending = null;
            int index = builders.FindIndex(b => b.Key == name);
            Engine.UnloadScene();
            active = new Scene { name = name, buildIndex = index };
            Time.levelLoadTime = Time.scaledTime;
            Engine.Build(builders[index].Value);
            if (pendingOperation != null)
                pendingOperation.isDone = true;
            pendingOperation = null;
        }

        internal static void Reset()
        {
            pending = null;
            active = new Scene();
        }
    }
}
