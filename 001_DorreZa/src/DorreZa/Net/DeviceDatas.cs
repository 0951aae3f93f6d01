/*
 * Maps the GetDevice reply, which is a list of gateways, each with its child devices, and each
 * child with its Data entries. GetSceneAttrs returns the same DeviceData list under DeviceInfo.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class DeviceDatas
    {
        public List<DeviceData> DeviceInfo { get; set; }
    }

    public class DeviceData
    {

        public string gwID { get; set; }
        public List<Device_childs> device_childs { get; set; }
    }

    public class Device_childs
    {
        public string deviceName { get; set; }
        public string status { get; set; }
        public string roomName { get; set; }
        public string deviceType { get; set; }
        public List<Data> data { get; set; }
        public string roomId { get; set; }
        /// <summary>
        /// Both Device_childs and Data repeat gwID and device_childId, so a child or one of its
        /// entries has the ids a FindDevice or DeviceControl request needs without going back to
        /// its parent DeviceData.
        /// </summary>
        public string device_childId { get; set; }
        public int type { get; set; }
        public string gwID { get; set; }
    }

    public class Data
    {
        public string ep { get; set; }
        public string epData { get; set; }
        public string epName { get; set; }
        public string epStatus { get; set; }
        public string epType { get; set; }
        public string gwID { get; set; }
        public string device_childId { get; set; }
    }
}
