// Stand-in for the Home3D scene's content (Unity scene data): the 3D house. Make3D with what it instantiates, kept inactive as
// prefabs are (a wall: a unit cube mesh with its box collider, tagged "wall"; the box that cuts a door or window opening; a
// device's icon: a texture that follows its 3D object), the walls' shared material and the floors' bump map; the camera rig:
// "CameraRoot" (CameraMove takes the end of the rig's tweens) tilted 60 degrees down, holding the main camera 10 units up its
// axis looking back at it; ControlListener. Make3D's serialised references are set to these as the scene file would set them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    static class Home3DScene
    {
        // Quads along each edge of a wall's faces: the opening cut out of a wall (BooleanRT removes the triangles inside the
        // cutting box) then shows as a hole rather than a missing face.
        const int WallGrid = 10;

        public static void Build()
        {
            GameObject house = new GameObject("Make3D");
            house.SetActive(false);
            Make3D make = house.AddComponent<Make3D>();

            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject wall = new GameObject("Wall");
            wall.transform.SetParent(prefabs.transform, false);
            wall.tag = "wall";
            wall.AddComponent<MeshFilter>().mesh = Cube(WallGrid);
            wall.AddComponent<MeshRenderer>();
            wall.AddComponent<BoxCollider>();
            GameObject hole = new GameObject("HoleBox");
            hole.transform.SetParent(prefabs.transform, false);
            hole.AddComponent<BoxCollider>();
            GameObject icon = new GameObject("Icon");
            icon.transform.SetParent(prefabs.transform, false);
            icon.AddComponent<UITexture>();
            icon.AddComponent<UIFollowTarget>();

            Material wallMaterial = new Material(Shader.Find("Standard"));
            wallMaterial.name = "Wall";
            // Transparent at first: Make3D fades the walls in.
            wallMaterial.color = new Color(1f, 1f, 1f, 0f);
            Texture2D bump = new Texture2D(4, 4);
            bump.name = "FloorNormal";

            GameObject rig = new GameObject("CameraRoot");
            rig.AddComponent<CameraMove>();
            rig.transform.localEulerAngles = new Vector3(300f, 0f, 0f);
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(rig.transform, false);
            camera.transform.localPosition = new Vector3(0f, 10f, 0f);
            camera.transform.localEulerAngles = new Vector3(90f, 0f, 0f);

            HomeScene.Set(make, "wallPrefab", wall);
            HomeScene.Set(make, "boxPrefab", hole);
            HomeScene.Set(make, "IconPrafeb", icon);
            HomeScene.Set(make, "CameraRoot", rig.transform);
            HomeScene.Set(make, "wallMaterial", wallMaterial);
            HomeScene.Set(make, "normalTexture", bump);
            // Nothing the house builds goes under these.
            HomeScene.Set(make, "wallRoot", null);
            HomeScene.Set(make, "floorPrefab", null);
            house.SetActive(true);

            new GameObject("ControlListener").AddComponent<ControlListener>();
        }

        // A cube of side 1 round its centre, each face n x n quads.
        static Mesh Cube(int n)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<Vector2> uv = new List<Vector2>();
            List<int> triangles = new List<int>();
            Vector3[] normals = { Vector3.right, -Vector3.right, Vector3.up, -Vector3.up, Vector3.forward, -Vector3.forward };
            foreach (Vector3 normal in normals)
            {
                // Two axes across the face, so that u x v points out of the cube.
                Vector3 u = new Vector3(normal.y, normal.z, normal.x);
                Vector3 v = Vector3.Cross(normal, u);
                int start = vertices.Count;
                for (int j = 0; j <= n; j++)
                    for (int i = 0; i <= n; i++)
                    {
                        float s = (float)i / n, t = (float)j / n;
                        vertices.Add(normal * 0.5f + u * (s - 0.5f) + v * (t - 0.5f));
                        uv.Add(new Vector2(s, t));
                    }
                for (int j = 0; j < n; j++)
                    for (int i = 0; i < n; i++)
                    {
                        int a = start + j * (n + 1) + i;
                        triangles.AddRange(new[] { a, a + n + 1, a + 1, a + 1, a + n + 1, a + n + 2 });
                    }
            }
            Mesh mesh = new Mesh();
            mesh.name = "Cube";
            mesh.vertices = vertices.ToArray();
            mesh.uv = uv.ToArray();
            mesh.triangles = triangles.ToArray();
            mesh.RecalculateNormals();
            return mesh;
        }
    }
}
