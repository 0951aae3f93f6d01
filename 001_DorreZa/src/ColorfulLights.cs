/*
 * A color-wheel picker for a device of type "90". Pressing the wheel sprite starts a coroutine
 * that moves the crosshair to the pointer and keeps it inside a radius of 240 local units. It
 * samples the texture pixel under the crosshair, writes it into DEVICEDATA.epData and tints the
 * preview sprites. Releasing sends DEVICEDATA through OverallSituation.WL_DEVICECONNECTOR.
 * SetControl works the other way: it parses a hex color from incoming epData, searches the texture
 * for that exact pixel and moves the crosshair there. Awake must run first, because it fills the
 * static PNINT that updatePosition relies on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class ColorfulLights : MonoBehaviour 
{
	/// <summary>
	/// 探头设备
	/// </summary>
	#region
	/// <summary>
	/// 探头类型
	/// </summary>
	public  const string TYPE = "90";
	/// <summary>
	/// UIcamera 作用是画图上的坐标和 世界坐标的转换
	/// </summary>
	public Camera UICam;
	/// <summary>
	/// 十字架的精灵
	/// </summary>
	public GameObject point;
	/// <summary>
	/// 十字架的Transform的静态引用
	/// </summary>
	 public static GameObject PNINT;
	/// <summary>
	/// 中间圆的精灵
	/// </summary>
	public GameObject Sprite1;
	/// <summary>
	/// 上面的选择颜色的精灵
	/// </summary>
	public UISprite spr6;
	/// <summary>
	/// 显示当前的颜色rgb
	/// </summary>
	public UILabel Label1;
	/// <summary>
	/// 放上去的button
	/// </summary>
	public GameObject yanbutton1;
	/// <summary>
	/// 类型结构体
	/// </summary>
	public ObnoLix._DEVICE_DATA DEVICEDATA;
	/// <summary>
	/// 当前的颜色
	/// </summary>
	private static Color curCol;
	///// <summary>
	///// 静态颜色列表
	///// </summary>
	static List<Color> Licolor = new List<Color>();

    /// <summary>
    /// 全设备关
    /// </summary>
	public GameObject ALLOFF;
	/// <summary>
	/// bool判断是否按下
	/// </summary>
	private bool isgo_;
	/// <summary>
	/// 画面
	/// </summary>
	public UITexture t2d;
	/// <summary>
	/// 纹理
	/// </summary>
	private Texture2D text2d;
	private static Vector3 v1;
    #endregion
    /// <summary>
    /// 开始
    /// </summary>
    #region
    void Start()
	{
		// Both press and release arrive here, with the bool telling which one it is.
		UIEventListener.Get(Sprite1).onPress=Sprite1_onPress;


	}
    #endregion
    /// <summary>
    /// 唤醒
    /// </summary>
    #region
    void Awake()
	{
       
        UIEventListener.Get(ALLOFF).onClick=Button_x_onclick;
		// The static updatePosition moves the crosshair through this reference, so it stays null
		// until Awake has run.
		PNINT=point;
	}
    #endregion;
    /// <summary>
    /// 颜色
    /// </summary>
    /// <param name="value"></param>
    #region
    void updateUI(Color value)
	{
		// Alpha is forced to 1 so the preview sprites stay opaque even when the sampled pixel or
		// the parsed alpha is partial.
		if(value.a!=1)
		{
			value.a=1;
		}
		//刷新颜色的方法
		GameObject.Find("Sprite1").GetComponent<UISprite>().color=value;
		// Both sprites are looked up by name on every call, and a missing object throws here.
		GameObject.Find("Spriteqiu1").GetComponent<UISprite>().color=value;
	}
    #endregion

    /// <summary>
    /// 更新点的位置
    /// </summary>
    /// <param name="v"></param>
    #region
    static void updatePosition(Vector3 v)
	{
		PNINT.transform.localPosition=v;
	}
    #endregion

    /// <summary>
    /// 控制设备
    /// </summary>
    #region
    public void Control()
	{
		Debug.Log(DEVICEDATA.gwID+" "+DEVICEDATA.devID+" "+DEVICEDATA.type+" "+DEVICEDATA.ep+" "+DEVICEDATA.epData);
		try
		{
			// Exceptions from the connector are only logged, not rethrown.
			OverallSituation.WL_DEVICECONNECTOR(DEVICEDATA.gwID, DEVICEDATA.devID, DEVICEDATA.type, DEVICEDATA.ep, DEVICEDATA.epData);
		}
		catch(System.Exception e)
		{
			Debug.Log(e.Message);
		}
		
	}
    /// <summary>
    /// 单击事件
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="isgo"></param>
    void Sprite1_onPress(GameObject obj,bool isgo)
	{
		//bool判断是否按下
		 isgo_=isgo;
		//按下事件
		StartCoroutine(pressHit());
		// A press only starts the coroutine. On release a coroutine is still started, but it exits
		// at once because isgo_ is false, and Control sends the epData that pressHit wrote last.
		if(isgo)
		{
			
		}
		else
		{
			Control();
		}
		
	}
    #endregion

    /// <summary>
    /// 通过设备信息的button对颜色进行设置
    /// </summary>
    /// <param name="data"></param>
    public void SetControl(ObnoLix._DEVICE_DATA data)
	{
		Debug.Log("epdata"+data.epData);
		DEVICEDATA=data;
		// The expected format is mode "01" followed by hex RRGGBBAA, e.g. "01FF000080" gives
		// r=255, g=0, b=0, a=128. A string shorter than 10 characters throws from Substring.
		string mod =data.epData.Substring(0,2);
		Debug.Log("mod"+mod);
		if(mod.Equals("01"))
		{
		int r=Convert.ToInt32(data.epData.Substring(2,2),16);
		int g=Convert.ToInt32(data.epData.Substring(4,2),16);
		int b=Convert.ToInt32(data.epData.Substring(6,2),16);
		int a=Convert.ToInt32(data.epData.Substring(8,2),16);
		Debug.Log("return color:r:"+r+"g:"+g+"b:"+b+"a:"+a);
		curCol=new Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
		Debug.Log("curCol:"+curCol);
		bool found=false;
		// Scans a 300x300 pixel area column by column and stops at the first pixel whose Color
		// equals curCol exactly.
		for(int i=0;i<300;i++)
		{
		 for(int j=0;j<300;j++)
		 {
		text2d=t2d.mainTexture as Texture2D;
		Color col=text2d.GetPixel(i, j);
		if(col==curCol)
		{
		 // This is the inverse of the mapping in pressHit, local = pixel*2-400, e.g. pixel
		 // (200,150) becomes (0,-100).
		 int x=Mathf.FloorToInt(i*2-400);
		 int y=Mathf.FloorToInt(j*2-400);
		v1=new Vector3(x,y,0);
		updatePosition(v1);
		found=true;
		break;
		}
		}
		if(found)
		{
		break;
		}
		}
		// The preview is tinted even when no pixel matched, and then the crosshair stays where it
		// was.
		updateUI(curCol);
		}
    }
    /// <summary>
    /// 按下事件
    /// </summary>
    /// <returns></returns>
    #region
    IEnumerator pressHit()
	{
		// Loops once per frame while the wheel is held.
		while(isgo_)
		{
			Vector3 lastPostion =point.transform.position;
			//获取屏幕鼠标坐标
			Vector3 hitPoint = UICam.ScreenToWorldPoint(Input.mousePosition);
			point.transform.position=hitPoint;
		
			//这里是得到的直角坐标
			float x=point.transform.localPosition.x;
			float y=point.transform.localPosition.y;
			//中间的 点的值
			//判断是否在圆范围之内
			float formul=x*x+y*y;
			// Past radius 240 the crosshair goes back to its last position and the frame is
			// skipped.
			if(formul>240*240)
			{
			point.transform.position=lastPostion;
			yield return 1;
			continue;
			}
			//转换象素
			text2d=t2d.mainTexture as Texture2D;
			Debug.Log("x:"+Mathf.FloorToInt((x+400)/2)+"y:"+Mathf.FloorToInt((y+400)/2));
			// Maps local coordinates to pixels, e.g. x=0 gives 200 and x=-240 gives 80.
			int ix=Mathf.FloorToInt((x+400)/2);
			int iy=Mathf.FloorToInt((y+400)/2);
			//获得颜色
			Color c =text2d.GetPixel(ix, iy);
			string sr=string.Format("{0:000}",Mathf.FloorToInt(c.r*255));
			string sg=string.Format("{0:000}",Mathf.FloorToInt(c.g*255));
			string sb=string.Format("{0:000}",Mathf.FloorToInt(c.b*255));
			string sa=string.Format("{0:000}",Mathf.FloorToInt(c.a*255));
			// Produces "1" followed by four 3-digit decimal channels, e.g. opaque red gives
			// "1255000000255". This is not the hex layout that SetControl parses.
			string ss="1"+sr+sg+sb+sa;
			Debug.Log("ss:"+ss);
			DEVICEDATA.epData =ss;
			//刷新颜色
			updateUI(c);
			yield return 1;
		}
	}
    #endregion
    private void Button_x_onclick(GameObject go)
    {
        // Deactivating the object also stops any running pressHit coroutine.
        this.gameObject.active = false;
    }
}
