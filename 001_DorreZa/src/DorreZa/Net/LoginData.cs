/*
 * Maps the Login reply; its roleId is the value passed to the room, scene and gateway requests.
 */
using UnityEngine;

namespace DorreZa.Net
{
    public class LoginData
    {
        public string Status { get; set; }
        public string GwStatus { get; set; }
        public string HeadpoitaitUrl { get; set; }
        public int roleId { get; set; }
    }
}
