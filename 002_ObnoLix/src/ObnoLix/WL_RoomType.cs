/*
 * Reads lookup data from the endpoint at the inherited ASD_URL. Each static method posts a small
 * JSON body with header cmd=cmm and a Type of pt, DW or hrm, then deserializes the reply into
 * ROOM_PTRT, ROOM_TYPEDW or TOP_HRM_FA. None of them throws on a failed post or parse. The two
 * room methods store the raw reply text in the result's debug field instead, while GetFurniturTop
 * leaves its list null.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json.Linq;
using System.Net;
using Newtonsoft.Json;

using UnityEngine;

namespace ObnoLix
{
    public class WL_RoomType : Valnerex_DATA
    {
        public WL_RoomType() : base()
        {

        }

        public static ROOM_PTRT GetRoomPTRT()
        {

            var PTRT = new ROOM_PTRT();

            WebHeaderCollection Jheaders = new WebHeaderCollection();
            Jheaders.Add("cmd", "cmm");
            Jheaders.Add("Type", "pt");
            // Starts as the literal "null", so if the post itself throws, debug shows "null"
            // rather than a reply.
            string result = "null";
            try
            {
                // Posts an empty JSON object; only the headers select what is returned.
                result = JsonPost_Cloudinit(new JObject(), Jheaders, ASD_URL);
                Debug.Log("ObnoLix:" + result);
                PTRT = (ROOM_PTRT)JsonConvert.DeserializeObject(result, typeof(ROOM_PTRT));
            }
            catch
            {
                // On failure PT and RT stay null and debug holds the raw reply, so callers can
                // detect a failed call by the null lists.
                PTRT.debug = result;
            }
           
            return PTRT;

        }


        public static ROOM_TYPEDW GetRoomType_DW(string TopType)
        {


            var RoomType = new ROOM_TYPEDW();
            JObject Jtest = new JObject();
            // TopType is sent as the name field, which selects the group of room types returned.
            Jtest["name"] = TopType;

            WebHeaderCollection Jheaders = new WebHeaderCollection();
            Jheaders.Add("cmd", "cmm");
            Jheaders.Add("Type", "DW");
            string result = "null";
            try
            {
                result = JsonPost_Cloudinit(Jtest, Jheaders, ASD_URL);

                 RoomType = (ROOM_TYPEDW)JsonConvert.DeserializeObject(result, typeof(ROOM_TYPEDW));
            }
            catch(Exception msg)
            {
                RoomType.debug = result;
                // Writes the exception message to the console, while the raw reply goes into
                // debug.
                Console.WriteLine(msg.Message);

            }

           

            // This is logged after the try/catch, so the raw reply, or "null", is written on
            // success and failure alike.
            Debug.Log("DLL:" + result);
            return RoomType;
        }


        public static TOP_HRM_FA GetFurniturTop()
        {


            TOP_HRM_FA furniturType = new TOP_HRM_FA();
            JObject Jtest = new JObject();

            WebHeaderCollection Jheaders = new WebHeaderCollection();

            try
            {
                // The name is fixed at "HRM_FA" for every call.
                Jtest["name"] = "HRM_FA";

                Jheaders.Add("cmd", "cmm");
                Jheaders.Add("Type", "hrm");
                string result = JsonPost_Cloudinit(Jtest, Jheaders, ASD_URL);


                furniturType = (TOP_HRM_FA)JsonConvert.DeserializeObject(result, typeof(TOP_HRM_FA));
            }
            catch
            {
                // Callers must null-check HRM_FA; unlike the room methods, a failure here leaves
                // no reply text behind.
                furniturType.HRM_FA = null;
            }

            

            return furniturType;
        }

    }
    public struct ROOM_PTRT
    {
        public List<PT> PT { get; set; }
        public List<RT> RT { get; set; }
        /// <summary>
        /// GetRoomPTRT writes the raw reply here when its post or parse fails.
        /// </summary>
        public string debug { get; set; }

    }
    public struct PT
    {
        public string PageName { get; set; }
        public string name { get; set; }
        public string time { get; set; }
    }
    public struct RT
    {
        public string PageName { get; set; }
        public string time { get; set; }
    }

    public struct HRM_FA
    {
        public string TopName { get; set; }
        public string TopTypename { get; set; }
        public string Time { get; set; }

    }

    public struct TOP_HRM_FA
    {
        public List<HRM_FA> HRM_FA { get; set; }
    }

}
