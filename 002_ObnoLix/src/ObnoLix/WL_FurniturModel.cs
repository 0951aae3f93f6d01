/*
 * Declares data shapes: FurniturData wraps a list of FurniturNameUrl records, each holding four
 * strings (name, time, url, urls), while WL_FurniturModel only calls its base constructor.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ObnoLix
{
    public class WL_FurniturModel : Valnerex_DATA
    {
        public WL_FurniturModel() : base()
        {


        }
    }
    public struct FurniturNameUrl
    {
        public string name { get; set; }
        public string time { get; set; }
        public string url { get; set; }
        public string urls { get; set; }
    }

    public struct FurniturData
    {
        public List<FurniturNameUrl> Data { get; set; }
    }

}
