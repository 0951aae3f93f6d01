/*
 * Maps the GetDeviceAttrs reply, with one AllDeviceData per device type that holds its size
 * values, a level type and a SkinGoods list of product entries. GetSceneAttrs carries the same
 * list under Goods_Device.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class DeviceAttrs
    {

        public List<AllDeviceData> Goods_Device { get; set; }
    }

    public class AllDeviceData
    {

        public string Type { get; set; }
        public string TypeName { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// A separate property from RM.PresetHeight; the spelling differs by one letter and is kept
        /// as is.
        /// </summary>
        public float PreseHeight { get; set; }
        public int LevelType { get; set; }
        public List<GoodsData> SkinGoods { get; set; }
    }

    public class GoodsData
    {
        public string ProductName { get; set; }
        public string ModelFileName { get; set; }
        public string ImageFileName { get; set; }
        public string PriductModel { get; set; }
        public string Brand { get; set; }
        public string Features { get; set; }
        public string TechnicalParameters { get; set; }
    }
}
