/*
 * Gathers in one reply the lists that GetFurnitureType, GetFurniture, GetGateway, GetDeviceAttrs
 * and GetDevice return separately, under the same property names.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class SceneAttrs
    {
        public List<FurnitureType> HRM_FA { get; set; }
        public List<RM> RM { get; set; }
        public List<GatewayList> Device { get; set; }
        public List<AllDeviceData> Goods_Device { get; set; }
        public List<DeviceData> DeviceInfo { get; set; }

    }
}
