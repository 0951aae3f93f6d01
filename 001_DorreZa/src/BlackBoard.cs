/*
 * Static fields shared across the app: two EveryData snapshots, a scene id, load-progress and
 * new-room flags, gateway device ids, current and previous mesh lists, and the room view mode,
 * which starts as "2D".
 */
using System.Collections.Generic;
using UnityEngine;
using DorreZa.Net;

/// <summary>
/// 黑板类
/// </summary>
public class BlackBoard : MonoBehaviour {

	public static EveryData m_everyData;
	public static EveryData cur_everyData;
	public static int SceneId;

	public static bool isLoadData = false;//判断是否获取了数据
	public static bool isLoadEnd = false;//判断是否前半部分结束
	public static bool isLoadEnd2 = false;//判断后半部分是否结束
	public static bool isNewRoom = false;//判断房间是否获取过数据
	public static List<string> device_gwIds = new List<string>();
	public static List<MeshData> meshDataList = new List<MeshData>();
	public static List<MeshData> lastMeshDataList = new List<MeshData>();	
	public static string ROOM_STATE = "2D";
}
