/*
 * Maps the GetRoomData reply; gwId, Layer and EveryData mirror what SetRoomData sends for a scene.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class SceneData
    {
        public string roleId { get; set; }
        public int sceneId { get; set; }
        public string ScenesName { get; set; }
        public List<string> gwId { get; set; }
        public string Layer { get; set; }
        public EveryData EveryData { get; set; }
    }
}
