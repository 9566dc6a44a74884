// Stand-in for the Unity engine's scene loading, which can't be had here. Scenes are built by code
// that the start registers under each scene's name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        /// <summary>
        /// The name of the open scene.
        /// </summary>
        public static string loaded;

        /// <summary>
        /// Every object of the open scene, children included, in the order they were made.
        /// </summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        public static void Register(string sceneName, Action build)
        {
            builders[sceneName] = build;
        }

        /// <summary>
        /// The scene opens at the end of the frame; an unknown name leaves the open scene as it is.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (builders.ContainsKey(sceneName))
            {
                pending = sceneName;
            }
            else
            {
                Console.Error.WriteLine($"Error: no scene is registered as '{sceneName}'; the scene stays.");
            }
        }

        /// <summary>
        /// Called at the end of each frame, and by the start for its first scene: the open scene's
        /// objects go, the asked scene is built and its scripts start.
        /// </summary>
        public static void LoadPending()
        {
            if (pending == null)
            {
                return;
            }
            foreach (GameObject o in objects)
            {
                o.inScene = false;
            }
            objects.Clear();
            Engine.Clear();
            loaded = pending;
            pending = null;
            builders[loaded]();
            Engine.StartScripts();
        }
    }
}
