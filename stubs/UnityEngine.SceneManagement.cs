// Stand-in for the Unity engine's scene loading, written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scenes the engine would load from its scene files, each building its objects.
        internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            if (!scenes.TryGetValue(sceneName, out Action build))
            {
                Console.WriteLine("Scene " + sceneName + " missing");
                return;
            }
            Console.WriteLine("Scene " + sceneName + " loaded");
            // Only objects under a root given to DontDestroyOnLoad live on.
            foreach (GameObject root in GameObject.all.Where(o => o.parent == null && !o.kept).ToList())
                Object.Destroy(root);
            GameObject.loading = true;
            build();
            GameObject.Wake(null);
            GameObject.loading = false;
        }
    }
}
