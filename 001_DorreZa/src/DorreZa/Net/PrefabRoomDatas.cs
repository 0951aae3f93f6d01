/*
 * Maps two replies: PrefabRoomDatas for GetPrefabRoomData carries one EveryData, and
 * PrefabRoomData for PrefabRooms carries PT and RT lists.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class PrefabRoomDatas
    {
        public EveryData EveryData{ get; set;}
    }
    public class PrefabRoomData
    {
        public List<PT> PT { get; set; }
        public List<RT> RT { get; set; }
    }

    public class PT
    {
        public string PageName { get; set; }
        public string name { get; set; }
        public string time { get; set; }
        public int type { get; set; }
    }

    /// <summary>
    /// Same fields as PT, minus name.
    /// </summary>
    public class RT
    {
        public string PageName { get; set; }
        public string time { get; set; }
        public int type { get; set; }
    }
}
