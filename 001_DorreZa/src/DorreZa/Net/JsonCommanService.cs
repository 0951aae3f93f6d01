/*
 * Each class here wraps one server call in its constructor. The address is WebServiceTools.WL_URL
 * joined with a servlet path, the Hashtable holds the request parameters, the header pairs "cmd"
 * and "Type" name the operation, and a byte array gives the body. Subclasses of
 * WebServiceResponseBase<T> get the reply mapped onto T, while subclasses of
 * WebServiceNonResponseBase only learn that it succeeded. Every class except SetRoomTex passes an
 * empty byte array, and PostWebServiceWithJson takes that as the cue to send the parameters as the
 * JSON body.
 */
using MiniJSON;
using System.Collections;
using System.Collections.Generic;

namespace DorreZa.Net
{
	public class GetVersion : WebServiceResponseBase<VersionData>
	{
		/// <summary>
		/// The header dictionary is empty instead of holding cmd/Type pairs, so after a good reply
		/// WebServiceTools finds no "Type" header and no "cmd" parameter and shows the "version"
		/// success text.
		/// </summary>
		public GetVersion (string assetbundle)
			:base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_VERSION),
                new System.Collections.Hashtable () {
                    { "assetbundle", assetbundle }
                }
                ,new Dictionary<string, string>(),new byte[0])
		{
		}
	}
	public class Login : WebServiceResponseBase<LoginData>
	{
		/// <summary>
		/// IdName and IdPassword go out as JSON parameters. The LoginData reply holds the roleId
		/// that the room, scene and gateway requests below take.
		/// </summary>
		public Login (string name, string password)
			:base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                new System.Collections.Hashtable () {
					{ "IdName", name },
					{ "IdPassword", password }
		        },
				IOTools.CreateDictionary ("cmd", "room", "Type", "login"),new byte[0])
		{
		}
	}
	public class Registed :WebServiceResponseBase<AccountData>
	{
		/// <summary>
		/// Uses the same servlet and header cmd as Login with Type "registered"; Email and Del are
		/// sent with the credentials, and the reply maps onto AccountData.
		/// </summary>
		public Registed(string name,string password,string email,string del):base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                new System.Collections.Hashtable () {
					{ "IdName", name },
					{ "IdPassword", password },
					{"Email",email },
					{"Del",del }
		        }
				, IOTools.CreateDictionary ("cmd", "room", "Type", "registered"),new byte[0])
		{}
	}
	
	public class ModifyPassword : WebServiceNonResponseBase
	{
		/// <summary>
		/// All three password strings go out unchanged; nothing here compares NewPassword with
		/// AgainPassword.
		/// </summary>
		public ModifyPassword (int roleId, string OldPassword, string NewPassword, string AgainPassword)
			:base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                new System.Collections.Hashtable () {
					{ "roleId", roleId },
					{ "OldPassword", OldPassword },
					{ "NewPassword", NewPassword },
					{ "AgainPassword", AgainPassword }                    
		        }
				, IOTools.CreateDictionary("cmd", "room", "Type", "modify"),new byte[0])
		{
		}
	}
    public class SwitchRoom : WebServiceNonResponseBase
    {
        /// <summary>
        /// Sends no roleId. The string argument travels under "Layer", the key SetRoomData and
        /// RoomList also use.
        /// </summary>
        public SwitchRoom(int sceneId, string twoDorthreeD)
            : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP), 
                new System.Collections.Hashtable () {
					{ "sceneId",sceneId},
					{ "Layer",twoDorthreeD}                
		        }
				, IOTools.CreateDictionary("cmd", "binary", "Type", "Switch"),new byte[0])
        {
        }
    }
    public class ModifySceneName : WebServiceNonResponseBase
    {
        public ModifySceneName(int roleId, int sceneId, string NewScenesName):base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                new System.Collections.Hashtable () {
					{ "roleId", roleId },
					{ "sceneId", sceneId},
					{ "NewScenesName", NewScenesName}
		        }
				, IOTools.CreateDictionary("cmd" , "binary" , "Type" , "ModifyScenesName"),new byte[0])
        {
        }
    }
    public class GetRooms : WebServiceResponseBase<RoomData>
    {
        /// <summary>
        /// The reply's ROOM_LOGIN entries carry an int sceneId of the kind that DeleteRoom,
        /// GetRoomData, SetRoomData, SetRoomTex and ModifySceneName take.
        /// </summary>
        public GetRooms(int roleId) : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
            {"roleId",roleId}
        }, IOTools.CreateDictionary("cmd", "binary", "Type", "GetListsOfRooms"),new byte[0])
        {

        }
    }
    public class DeleteRoom : WebServiceResponseBase<RoomData>
    {
        /// <summary>
        /// Parsed into RoomData like GetRooms, so the reply is read as a room list rather than a
        /// bare status.
        /// </summary>
        public DeleteRoom(int roleId,int sceneId) : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
            {"roleId",roleId},
            {"sceneId",sceneId}
        }, IOTools.CreateDictionary("cmd", "binary", "Type", "ResolveDel"),new byte[0])
                {

                }
    } 

    public class PrefabRooms : WebServiceResponseBase<PrefabRoomData>
    {
        /// <summary>
        /// With an empty parameter table the JSON body is "{}"; the header alone (cmd "cmm", Type
        /// "pt") picks the operation.
        /// </summary>
        public PrefabRooms() : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
        }, IOTools.CreateDictionary("cmd", "cmm", "Type", "pt"),new byte[0])
        {

        }
    }

    public class GetPrefabRoomData:WebServiceResponseBase<PrefabRoomDatas>
    {
        /// <summary>
        /// Looks a prefab up by its scene name alone; the reply carries a single EveryData.
        /// </summary>
        public GetPrefabRoomData(string scenesName) : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
        new System.Collections.Hashtable()
        { 
            {"scenesName",scenesName}
        }, IOTools.CreateDictionary("cmd", "cmm", "Type", "down"),new byte[0])
                {

                }
    }

    public class SetRoomData : WebServiceResponseBase<SceneId>
    {
        /// <summary>
        /// MiniJSON serializes the deviceId list as a JSON array under "gwId", the same name
        /// SceneData.gwId has. The reply carries only a sceneId.
        /// </summary>
        public SetRoomData(int roleId, int sceneId, List<string> deviceId, string Layer, string everyData) :
            base(string.Format("{0}{1}", WebServiceTools.WL_URL, WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
            {"roleId",roleId},
            {"sceneId",sceneId},
            {"gwId",deviceId},
            {"Layer",Layer},
            {"EveryData",everyData}
        }, IOTools.CreateDictionary("cmd", "binary", "Type", "ResolveUp"),new byte[0])
                {

                }
    }


    public class GetRoomData : WebServiceResponseBase<SceneData>
    {
        /// <summary>
        /// Type "ResolveDown" pairs with SetRoomData's "ResolveUp". The SceneData reply holds the
        /// gwId list, Layer and EveryData for that scene.
        /// </summary>
        public GetRoomData(int roleId, int sceneId) :
            base(string.Format("{0}{1}", WebServiceTools.WL_URL, WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
            {"roleId",roleId},
            {"sceneId",sceneId}
        }, IOTools.CreateDictionary("cmd", "binary", "Type", "ResolveDown"),new byte[0])
                {
        
                }
    }
    public class SetRoomTex : WebServiceNonResponseBase
    {
        /// <summary>
        /// Targets the Photo servlet. The parameter table stays empty and roleId and sceneId ride
        /// in the header, because a non-empty bytes array replaces the JSON body. An empty array
        /// would send "{}" instead of an image.
        /// </summary>
        public SetRoomTex(int roleId, int sceneId,byte[] bytes) :
            base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_PHOTO), 
            new System.Collections.Hashtable()
            {}, IOTools.CreateDictionary("cmd", "upmap", "Type", "ScenesMap", "roleId", roleId, "sceneId", sceneId),bytes)
                {

                }

    }

    public class GetFurnitureType:WebServiceResponseBase<FurnitureTypeData>
    {
        /// <summary>
        /// The fixed name "HRM_FA" matches the property that holds the list in FurnitureTypeData.
        /// </summary>
        public GetFurnitureType() : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
        {
            {"name", "HRM_FA"}
        }, IOTools.CreateDictionary("cmd", "cmm", "Type", "hrm"),new byte[0])
		{

		}
	}
    
	public class GetFurniture : WebServiceResponseBase<FurnitureData>
	{
		/// <summary>
		/// Sends no parameters; header Type "DW" alone selects the furniture list.
		/// </summary>
		public GetFurniture () : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                new System.Collections.Hashtable(){}, IOTools.CreateDictionary("cmd", "cmm", "Type", "DW"),new byte[0])
		{
			
		}
	}

    public class GetDevice : WebServiceResponseBase<DeviceDatas>
    {
        /// <summary>
        /// Goes to the Devices servlet. The gateway ids are sent as one JSON array, and the reply
        /// maps onto DeviceDatas.
        /// </summary>
        public GetDevice(List<string> gwID) : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES),
            new System.Collections.Hashtable()
            {
                {"gwID",gwID}
            }, IOTools.CreateDictionary("cmd", "room", "Type", "refresh"),new byte[0])
                {
        
                }
    }
	public class GetDeviceAttrs : WebServiceResponseBase<DeviceAttrs>
	{
		public GetDeviceAttrs ()
			: base (string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
                    new System.Collections.Hashtable () { },
                    IOTools.CreateDictionary ("cmd", "equip", "Type", "product"),new byte[0])
		{
			
		}
	}

	public class AddDevice : WebServiceNonResponseBase
	{
		/// <summary>
		/// Devices-servlet control requests put an operation code in a "cmd" parameter, separate
		/// from the header's "cmd" of "room"; here the code is "59" with data "60". Because that
		/// parameter is present, WebServiceTools builds the success text from "control" and "59".
		/// </summary>
		public AddDevice (string gwID)
			: base (string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES),
                    new System.Collections.Hashtable () {
					{ "cmd", "59" },
					{ "gwID", gwID },
					{ "data", "60" }
		        },
					IOTools.CreateDictionary ("cmd", "room", "Type", "control"),new byte[0])
		{
		}
	}

	public class FindDevice : WebServiceNonResponseBase
	{
		/// <summary>
		/// Control code "58" with data "30", addressed to one device on one gateway.
		/// </summary>
		public FindDevice (string gwID, string devID)
			: base (string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES),
                new System.Collections.Hashtable () {
					{ "cmd", "58" },
					{ "gwID",  gwID },
					{ "deviceID",  devID },
					{ "data", "30" }
		        },
					IOTools.CreateDictionary ("cmd", "room", "Type", "control"),new byte[0])
		{	
		}
	}

	public class ModifyName : WebServiceNonResponseBase
	{
		/// <summary>
		/// Control code "21" with mode "2"; the type and endpoint fields are sent next to the new
		/// name.
		/// </summary>
		public ModifyName (string devID, string gwID, string name, string type, string ep, string epType, string epName)
			: base (string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES), 
                new System.Collections.Hashtable () {
					{ "cmd", "21" },
					{ "mode", "2" },
					{ "deviceID", devID },
					{ "gwID", gwID },
					{ "name", name },
					{ "type", type },
					{ "ep", ep },
					{ "epType", epType },
					{ "epName", epName }                                                                           
		        }, 
            IOTools.CreateDictionary ("cmd", "room", "Type", "control"),new byte[0])
		{
            
		}
	}

	public class DeviceControl : WebServiceNonResponseBase
	{
        /// <summary>
        /// Control code "12"; ep, epType and epData have the same names as the fields of a Data
        /// entry in DeviceDatas.
        /// </summary>
        public DeviceControl(string gwID, string devID, string type, string ep, string epType, string epData)
            : base(string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES),
                new System.Collections.Hashtable () {
					{ "cmd", "12" },
					{ "gwID", gwID },
					{ "deviceID", devID },
					{ "type", type },
					{ "ep", ep },
					{ "epType", epType },
					{ "epData", epData }
		        },
				IOTools.CreateDictionary ("cmd", "room", "Type", "control"),new byte[0])
		{
			
		}
	}

	public class GetSceneAttrs : WebServiceResponseBase<SceneAttrs>
	{
		/// <summary>
		/// One call returns SceneAttrs holding furniture types, furniture, gateways, device
		/// attributes and device info, the same lists that five separate requests here also fetch.
		/// </summary>
		public GetSceneAttrs (List<string> gwID,int roleId)
			: base (
				string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
				new System.Collections.Hashtable () {
					{ "name", "HRM_FA" },//设备和功能都两要素有你传过来，设备是通过网关ID来的，功能是用‘HRM_FA’
					{ "gwID", gwID },
					{ "roleId", roleId }
				}, IOTools.CreateDictionary("cmd", "load", "Type", "enterScene"),new byte[0])
				{
					
				}
	}
    public class BindGateway  :WebServiceNonResponseBase
    {
        /// <summary>
        /// Same header as BindGatewayTest, but this one goes to the design servlet and sends roleId
        /// and houseName.
        /// </summary>
        public BindGateway(int roleId,string houseName, string deviceId, string devicePassword):base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
            {
                {"roleId",roleId},
                {"houseName",houseName},
                {"deviceId",deviceId},
                {"devicePassword",devicePassword}
            },IOTools.CreateDictionary("cmd","room","Type","Binding"),new byte[0])
        {

        }
    }

    public class BindGatewayTest : WebServiceNonResponseBase
    {
        /// <summary>
        /// Goes to the Devices servlet with the keys gwID and gwPassword and sends no roleId.
        /// </summary>
        public BindGatewayTest(string deviceId , string devicePassword):base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DEVICES),
            new System.Collections.Hashtable()
            {
                {"gwID",deviceId},
                {"gwPassword",devicePassword}
            },IOTools.CreateDictionary("cmd","room","Type","Binding"),new byte[0])
        {

        }
    }

    public class DeleteGateway : WebServiceResponseBase<GatewayData>
    {
        /// <summary>
        /// Sends the gateway ids as a JSON array; the reply maps onto GatewayData, as GetGateway's
        /// does.
        /// </summary>
        public DeleteGateway(int roleId, List<string> deviceId) : base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
            {
                {"roleId",roleId},
                {"deviceId",deviceId}
            },IOTools.CreateDictionary("cmd","room","Type","unbind"),new byte[0])
        {

        }
    }
    public class GetGateway : WebServiceResponseBase<GatewayData>
    {
        /// <summary>
        /// Type "gwidpassword" returns a GatewayData list for the given roleId.
        /// </summary>
        public GetGateway(int roleId) : base(
            string.Format("{0}{1}",WebServiceTools.WL_URL,WebServiceTools.SERVLET_DESIGNAPP),
            new System.Collections.Hashtable()
            {
                {"roleId",roleId}
            }, IOTools.CreateDictionary("cmd","room","Type","gwidpassword"),new byte[0])
        {

        }
    }
}
