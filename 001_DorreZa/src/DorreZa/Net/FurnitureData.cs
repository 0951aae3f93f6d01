/*
 * Maps the GetFurniture reply, a list of RM items, each with model and map file names and URLs, a
 * goods name, a keyword, size values and type fields. GetSceneAttrs returns the same list under
 * RM.
 */
using UnityEngine;
using System.Collections.Generic;
namespace DorreZa.Net
{
    public class FurnitureData
    {
        public List<RM> RM { get; set; }
    }

    public class RM
    {
        /// <summary>
        /// These two fields share names and types with FurnitureType's TopTypename and TopName.
        /// </summary>
        public string TopTypename { get; set; }
        public string TopName { get; set; }
        public string ModelFileName { get; set; }
        public string ModelUrl { get; set; }
        public string ModelUrls { get; set; }
        public string MapFileName { get; set; }
        public string MapUrl { get; set; }
        public string MapUrls { get; set; }
        public string GoodsName { get; set; }
        public string KeyWord { get; set; }
        public float PresetHeight { get; set; }
        public float Length { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string Time { get; set; }
        public int type { get; set; }
        public int LevelType { get; set; }
    }
}
