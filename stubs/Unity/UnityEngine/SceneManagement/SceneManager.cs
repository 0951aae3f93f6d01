// Stand-in for UnityEngine.SceneManagement.SceneManager and Scene (Unity engine): scenes by build index. LoadScene takes effect at
// the start of the next frame: the scene's objects are destroyed (those kept by DontDestroyOnLoad stay) and the player's hook
// builds the new scene's objects.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }

        public string name
        {
            get
            {
                string[] names = SceneManager.sceneNames;
                return names != null && buildIndex >= 0 && buildIndex < names.Length ? names[buildIndex] : "";
            }
        }
    }

    public static class SceneManager
    {
        static Scene active = new Scene { buildIndex = 0 };
        static int pendingLoad = -1;

        // Set by the player: the scenes' names by build index, and what builds a scene's objects.
        public static string[] sceneNames;
        public static Action<int> buildScene;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pendingLoad = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = sceneNames != null ? Array.IndexOf(sceneNames, sceneName) : -1;
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            LoadScene(index);
        }

        internal static void ApplyPendingLoad()
        {
            if (pendingLoad < 0)
                return;
            int index = pendingLoad;
            pendingLoad = -1;
            EngineLoop.DestroySceneObjects();
            active = new Scene { buildIndex = index };
            if (buildScene != null)
                buildScene(index);
        }
    }
}
