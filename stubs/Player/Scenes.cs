// Stand-in for the scenes of Unity's build settings (Unity engine): the scenes by build index and the objects each one holds (the
// project's MonoBehaviours on their objects, the cameras), built when the engine loads a scene. The views a scene opens are not here:
// ViewTree opens them.
using DorreZa.Core.View;
using DorreZa.Utils;
using UnityEngine;

namespace Player
{
    static class Scenes
    {
        // By build index, as SceneIndex numbers them; 0 is the boot scene the engine loads first.
        static readonly string[] names = { "Start", "Login", "Room", "Home", "Home3D" };

        public static void Install()
        {
            UnityEngine.SceneManagement.SceneManager.sceneNames = names;
            UnityEngine.SceneManagement.SceneManager.buildScene = Build;
            Prefabs.Install();
        }

        public static void Build(int index)
        {
            switch (index)
            {
                case 0:
                    Boot();
                    break;
                case 1:
                case 2:
                    MainCamera();
                    break;
                case 3:
                    MainCamera();
                    HomeScene.Build();
                    break;
                case 4:
                    Home3DScene.Build();
                    break;
            }
        }

        // The object kept across scenes (game state, scene changes, the UI root with its camera) and, under it, the bundles' loader,
        // which the Login scene still finds by the name "AssetBundle".
        static void Boot()
        {
            GameObject global = new GameObject("GlobalObject");
            global.AddComponent<GlobalObject>();
            global.AddComponent<DorreZa.Core.View.SceneManager>();
            global.AddComponent<ViewTree>();

            GameObject uiCamera = new GameObject("Camera");
            uiCamera.transform.SetParent(global.transform, false);
            uiCamera.layer = LayerMask.NameToLayer("NGUI");
            Camera camera = uiCamera.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            uiCamera.AddComponent<UICamera>();

            GameObject bundles = new GameObject("AssetBundle");
            bundles.transform.SetParent(global.transform, false);
            bundles.AddComponent<LoadModelImageResources>();
        }

        // A new scene's camera where the engine puts it.
        static GameObject MainCamera()
        {
            GameObject go = new GameObject("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 1f, -10f);
            go.AddComponent<Camera>();
            return go;
        }
    }
}
