/*
 * Data model for one saved room layout: an icon maximum, named points and line lengths, furniture,
 * device and mesh lists, and a 2D lock flag. Collection properties are not initialized, so they
 * stay null until assigned.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DorreZa.Net
{
    public class EveryData
    {
        //类属性
        //1. point点上图标最大值
        public int pointMax { get; set; }
       //2. savePoint保存点Dict
        public Dictionary<string,Vector2> savePoint{get;set;}
        //3. saveLine保存线Dict
        public Dictionary<string,float> saveLine { get; set; }
        //4. saveItem保存家具列表
        public List<ItemData> saveItem { get; set; }
        //5. saveDevice存储设备列表
        public List<MdeviceData> saveDevice { get; set; }
        //6. saveMesh存储Mesh列表
        public List<MeshData> saveMesh { get; set; }
        //7. lock2D锁定2D
        public bool lock2D { get; set; }
    }
}
