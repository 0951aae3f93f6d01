/*
 * Maps the room list that GetRooms and DeleteRoom return. Each RoomList holds a sceneId, a name, a
 * layer, a map URL and a gateway id with its password.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class RoomData
    {
        public List<RoomList> ROOM_LOGIN { get; set; }
    }

    public class RoomList
    {
        public string ScenesName { get; set; }
        public string Layer { get; set; }
        public string MapUrl { get; set; }
        public string Time { get; set; }
        public string deviceId { get; set; }
        public string devicePassword { get; set; }
        public int sceneId { get; set; }
    }
}
