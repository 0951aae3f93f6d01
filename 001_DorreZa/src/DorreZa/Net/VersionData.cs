/*
 * Maps the GetVersion reply: a version and URL for the asset bundle, plus separate version and URL
 * pairs for images and models.
 */
using UnityEngine;
namespace DorreZa.Net
{
    public class VersionData
    {

        public string version { get; set; }
        public string assetbundle { get; set; }
        public string url { get; set; }
        public string version_Image { get; set; }
        public string url_Image { get; set; }
        public string version_Model { get; set; }
        public string url_Model { get; set; }
    }}
