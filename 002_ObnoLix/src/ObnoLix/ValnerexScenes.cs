/*
 * Saves and restores scene layouts and caller-defined scene data on ASD_URL. SetPrecastUnits
 * flattens line segments and GameObject transforms into float-only structs, serializes them and
 * posts them with Type SL. GetPrecastUnits requests Type DOWN and rebuilds Vector3-based EACHLINE
 * and OBJ values from the reply. SetScenesData, GetScenesData and DeleteScenesData store, fetch
 * and remove an arbitrary object keyed by member and scene name. Every call goes through
 * JsonPost_Cloudinit with cmd set to binary.
 */
using System.Net;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections.Generic;
using ObnoLix;
using Newtonsoft.Json.Linq;

namespace ObnoLix
{
    /// <summary>
    /// Unity-side result of GetPrecastUnits; after a failed call its lists may still be null.
    /// </summary>
    public struct EACHLINELINE
    {
        public List<EACHLINE> EACHLINE { get; set; }
        public List<OBJ> OBJDATA { get; set; }
        public string ScenesName { get; set; }
        public string IDname { get; set; }
    }
    /// <summary>
    /// 存储对象坐标
    /// </summary>
    public struct _Vector3
    {
        /// <summary>
        /// Plain floats keep the JSON to three numbers per point.
        /// </summary>
        public float _Point_x { get; set; }
        public float _Point_y { get; set; }
        public float _Point_z { get; set; }
    }

    public class ValnerexScenes : Valnerex_DATA
    {
        public ValnerexScenes() { }

        #region 场景地形
        ///<summary>
        ///设置预制体场景
        ///</summary>
        ///<param name="ALLLINE"></param>
        ///<param name="ALLOBJ"></param>
        ///<param name="ScenesName"></param>
        ///<param name="IdName"></param>
        ///<returns></returns>
        public string SetPrecastUnits(List<EACHLINE> ALLLINE, List<GameObject> ALLOBJ, string ScenesName, string IdName)
        {
            // Each segment is copied into LINE_ so that Json.NET writes only float coordinates.
            List<EACHLINE_> el1 = new List<EACHLINE_>();
            foreach (EACHLINE et1 in ALLLINE)
            {
                EACHLINE_ el = new EACHLINE_();
                el.LINE_ = new List<LINE_>();
                foreach (LINE et in et1.LINE_VECTOR)
                {
                    LINE_ li = new LINE_();
                    // This in-place write compiles because li is a local and v1_ is a field. If
                    // v1_ were a property, the returned struct copy could not be modified.
                    li.v1_._Point_x = et.v1.x;
                    li.v1_._Point_y = et.v1.y;
                    li.v1_._Point_z = et.v1.z;
                    li.v2_._Point_x = et.v2.x;
                    li.v2_._Point_y = et.v2.y;
                    li.v2_._Point_z = et.v2.z;
                    el.LINE_.Add(li);
                }
                el1.Add(el);
            }
            // The lists are serialized to strings first, so describe ends up as JSON text that
            // holds further JSON text.
            string s11 = JsonConvert.SerializeObject(el1);

            List<OBJDATA> ob = new List<OBJDATA>();
            foreach (GameObject ogo in ALLOBJ)
            {
                OBJDATA o = new OBJDATA();
                o.name_ = ogo.name;
                // Position is taken in world space, while rotation and scale are local.
                o.position_x = ogo.transform.position.x;
                o.position_y = ogo.transform.position.y;
                o.position_z = ogo.transform.position.z;
                o.localEulerAngles_x = ogo.transform.localEulerAngles.x;
                o.localEulerAngles_y = ogo.transform.localEulerAngles.y;
                o.localEulerAngles_z = ogo.transform.localEulerAngles.z;
                o.localScale_x = ogo.transform.localScale.x;
                o.localScale_y = ogo.transform.localScale.y;
                o.localScale_z = ogo.transform.localScale.z;
                ob.Add(o);
            }
            string s12 = JsonConvert.SerializeObject(ob);
            JObject sh = new JObject();
            // The upload nests EACHLINE_ and Obj inside describe. GetPrecastUnits reads top-level
            // arrays EACHLINE_ and OBJDATA, so a round trip relies on the reply coming back in
            // that shape.
            sh["EACHLINE_"] = s11;
            sh["Obj"] = s12;
            sh["ScenesName"] = ScenesName;
            sh["IdName"] = IdName;
            JObject json = new JObject();
            json["IdName"] = IdName;
            json["ScenesName"] = ScenesName;
            json["describe"] = sh.ToString();
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "binary");
            header.Add("Type", "SL");
            try
            {
                // The reply is discarded; "Complete" only means no exception was thrown.
                Valnerex_DATA.JsonPost_Cloudinit(json, header, ASD_URL);
                return "Complete";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        ///<summary>
        ///获取预制体场景
        ///</summary>
        ///<param name="IDname">ID名</param>
        ///<param name="ScenesName">场景名</param>
        ///<returns></returns>
        public EACHLINELINE GetPrecastUnits(string IDname, string ScenesName)
        {
            EACHLINELINE eachLine = new EACHLINELINE();
            JObject jo = new JObject();
            jo["IdName"] = IDname;
            jo["ScenesName"] = ScenesName;
            WebHeaderCollection header = new WebHeaderCollection();
            header.Add("cmd", "binary");
            header.Add("Type", "DOWN");
            try
            {
                string str = Valnerex_DATA.JsonPost_Cloudinit(jo, header, ASD_URL);
                EACHLINELINE_ eeL = (EACHLINELINE_)JsonConvert.DeserializeObject(str, typeof(EACHLINELINE_));
                eachLine.IDname = eeL.IDname;
                eachLine.ScenesName = eeL.ScenesName;
                List<EACHLINE> eah = new List<EACHLINE>();
                // A reply lacking EACHLINE_ or OBJDATA throws here. The catch then returns
                // eachLine with the names set but the lists still null.
                foreach (EACHLINE_ ex in eeL.EACHLINE_)
                {
                    EACHLINE eac = new EACHLINE();
                    eac.LINE_VECTOR = new List<LINE>();
                    foreach (LINE_ li in ex.LINE_)
                    {
                        LINE el = new LINE();
                        el.v1.x = li.v1_._Point_x;
                        el.v1.y = li.v1_._Point_y;
                        el.v1.z = li.v1_._Point_z;
                        el.v2.x = li.v2_._Point_x;
                        el.v2.y = li.v2_._Point_y;
                        el.v2.z = li.v2_._Point_z;
                        eac.LINE_VECTOR.Add(el);
                    }
                    eah.Add(eac);
                }
                eachLine.EACHLINE = eah;
                List<OBJ> obs = new List<OBJ>();
                foreach (OBJDATA ol in eeL.OBJDATA)
                {
                    OBJ oj = new OBJ();
                    // Values are returned as Vector3 for the caller to apply; no GameObject is
                    // touched.
                    oj.position = new Vector3(ol.position_x, ol.position_y, ol.position_z);
                    oj.localEulerAngles = new Vector3(ol.localEulerAngles_x, ol.localEulerAngles_y, ol.localEulerAngles_z);
                    oj.localScale = new Vector3(ol.localScale_x, ol.localScale_y, ol.localScale_z);
                    oj.name_ = ol.name_;
                    obs.Add(oj);
                }
                eachLine.OBJDATA = obs;
                return eachLine;
            }
            catch (Exception)
            {
                return eachLine;
            }

        }
        /// <summary>
        /// Wire-format mirrors of the Unity types. Inside this class, OBJDATA names the nested
        /// struct below.
        /// </summary>
        public struct EACHLINELINE_
        {
            public List<EACHLINE_> EACHLINE_ { get; set; }
            public List<OBJDATA> OBJDATA { get; set; }
            public string ScenesName { get; set; }
            public string IDname { get; set; }

        }
        public struct EACHLINE_
        {
            public List<LINE_> LINE_;
        }
        public struct LINE_
        {
            public _Vector3 v1_;
            public _Vector3 v2_;
        }
        /// <summary>
        /// Public fields, which Json.NET reads and writes like properties.
        /// </summary>
        public struct OBJDATA
        {
            public string name_;
            public float position_x, position_y, position_z;
            public float localEulerAngles_x, localEulerAngles_y, localEulerAngles_z;
            public float localScale_x, localScale_y, localScale_z;
        }
        #endregion
        #region 网关情景映射
        /// <summary>
        /// 场景地图上传
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string SetScenesData<T>(T value)
        {
            // Round-tripping value through JSON yields a JObject to inspect. A value that
            // serializes to an array or primitive makes the cast throw, and this happens outside
            // the try.
            string json = JsonConvert.SerializeObject(value);
            JObject type = (JObject)JsonConvert.DeserializeObject(json);
            // The indexer is case-sensitive. If either member is missing, nothing is sent and the
            // serialized JSON itself is returned; a value with only IdName "a" returns
            // {"IdName":"a"}.
            if (type["IdName"] != null && type["ScenesName"] != null)
            {
                try
                {
                    WebHeaderCollection header = new WebHeaderCollection();
                    header.Add("cmd", "binary");
                    header.Add("Type", "ResolveUp");
                    string s = Valnerex_DATA.JsonPost_Cloudinit(type, header, ASD_URL);
                    Debug.Log("SetScenesData:" + s);
                    json = "Complete";
                }
                catch
                {
                    // Failure here returns "1", while DeleteScenesData uses "-1".
                    json = "1";
                }
            }
            return json;
        }

        /// <summary>
        /// 获取网关情景
        /// </summary>
        /// <param name="IdName"></param>
        /// <param name="ScenesName"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static object GetScenesData(string IdName, string ScenesName, Type type)
        {
            // The initial object is always replaced, either by the deserialized result or by null
            // on any failure.
            object _Object = new object();
            try
            {
                JObject jb = new JObject();
                jb["IdName"] = IdName;
                jb["ScenesName"] = ScenesName;
                WebHeaderCollection header = new WebHeaderCollection();
                header.Add("cmd", "binary");
                header.Add("Type", "ResolveDown");
                string s = Valnerex_DATA.JsonPost_Cloudinit(jb, header, ASD_URL);
                // The caller casts the result to type. A reply of literal null gives null without
                // an exception.
                _Object = JsonConvert.DeserializeObject(s, type);
                Debug.Log(s);
            }
            catch
            {
                _Object = null;
            }
            return _Object;
        }
        /// <summary>
        /// 删除网关情景
        /// </summary>
        /// <param name="IdName"></param>
        /// <param name="ScenesName"></param>
        /// <returns></returns>
        public static string DeleteScenesData(string IdName, string ScenesName)
        {
            try
            {
                JObject jb = new JObject();
                jb["IdName"] = IdName;
                jb["ScenesName"] = ScenesName;
                WebHeaderCollection header = new WebHeaderCollection();
                header.Add("cmd", "binary");
                header.Add("Type", "ResolveDel");
                // The reply is ignored; only an exception yields "-1".
                Valnerex_DATA.JsonPost_Cloudinit(jb, header, ASD_URL);
                return "Complete";
            }
            catch
            {
                return "-1";
            }
        }
        #endregion
    }
}
