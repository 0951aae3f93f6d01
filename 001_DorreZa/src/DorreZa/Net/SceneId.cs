/*
 * Maps the SetRoomData reply, which carries only a scene id.
 */
using UnityEngine;
namespace DorreZa.Net
{
    public class SceneId
    {
        public int sceneId { get; set; }
    }
}
