/*
 * Maps the gateway list that GetGateway and DeleteGateway return, with one GatewayList per entry
 * whose house, room, names, state and id are all strings.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class GatewayData
    {
        public List<GatewayList> Device { get; set; }
    }

    public class GatewayList
    {
        public string houseName { get; set; }
        public string deviceName { get; set; }
        public string status { get; set; }
        public string roomName { get; set; }
        public string deviceType { get; set; }
        public string deviceModel { get; set; }
        /// <summary>
        /// A string, not a bool, so compare it as text.
        /// </summary>
        public string isAdmin { get; set; }
        public string deviceAlias { get; set; }
        public string deviceId { get; set; }
        public string mode { get; set; }
    }
}
