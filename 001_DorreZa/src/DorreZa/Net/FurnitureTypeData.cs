/*
 * Maps the GetFurnitureType reply; the HRM_FA list name matches the name that request sends and
 * the list GetSceneAttrs returns.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class FurnitureTypeData
    {

        public List<FurnitureType> HRM_FA { get; set; }
    }

    public class FurnitureType
    {
        public string TopName { get; set; }
        public string TopTypename { get; set; }
        public string Time { get; set; }
        public int Type { get; set; }
    }
}
