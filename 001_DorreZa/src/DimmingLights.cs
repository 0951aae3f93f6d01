/*
 * Drives a circular dimmer dial. SetControl loads a device's percentage into the sprite's fill.
 * Pressing the dial starts a per-frame coroutine that maps the pointer angle to the fill and to
 * epData. Releasing sends the stored device data through OverallSituation. The sprite's fill
 * amount is the single shared state that updateUI renders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DimmingLights : MonoBehaviour
{
	public const string TYPE = "12";

	public Camera UICam;

	public GameObject point;

	public GameObject Sprite1;

	public UISprite spr6;

	public UILabel Label1;

	public GameObject ALLOFF;

	public ObnoLix._DEVICE_DATA DEVICEDATA;

	private bool isgo_;

	private Vector3 v3 = new Vector3(0f, 0f, 0f);

	private Vector3 v4 = new Vector3(0f, 0f, 1f);
	private void Start()
	{
		UIEventListener.Get(this.Sprite1).onPress = new UIEventListener.BoolDelegate(this.Sprite1_onPress);
	}
	private void Awake()
	{
		UIEventListener.Get(this.ALLOFF).onClick = new UIEventListener.VoidDelegate(this.Button_x_onclick);
	}
	public void SetControl(ObnoLix._DEVICE_DATA data)
	{
		this.DEVICEDATA = data;
		// int.Parse throws if epData is not an integer string. The value is divided by 100, so 50
		// becomes 0.5 before conversion.
		int num = int.Parse(data.epData);
		this.spr6.fillAmount = 1f - LannotecUtils.pctToFmt((float)num / 100f);
		this.updateUI();
	}
	private void updateUI()
	{
		float num = LannotecUtils.fmtToPct(1f - this.fillamount);
		this.Label1.text = Mathf.RoundToInt(num * 100f) + "%";
		// Needle rotation follows the fill: fill 0.5 gives z = 0, and fill 0 gives -180.
		this.point.transform.localEulerAngles = new Vector3(180f, 180f, this.fillamount * 360f - 180f);
	}
	public void Control()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			this.DEVICEDATA.gwID,
			" ",
			this.DEVICEDATA.devID,
			" ",
			this.DEVICEDATA.type,
			" ",
			this.DEVICEDATA.ep,
			" ",
			this.DEVICEDATA.epData
		}));
		OverallSituation.WL_DEVICECONNECTOR(this.DEVICEDATA.gwID, this.DEVICEDATA.devID, this.DEVICEDATA.type, this.DEVICEDATA.ep, this.DEVICEDATA.epData);
	}
	private float fillamount
	{
		get
		{
			return this.spr6.fillAmount;
		}
	}
	private void Sprite1_onPress(GameObject go, bool isgo)
	{
		this.isgo_ = isgo;
		if (isgo)
		{
			// isgo_ is stored first because the coroutine loop polls it to know when the press
			// ends.
			base.StartCoroutine(this.ceshi());
		}
		else
		{
			// Release sends whatever epData the drag last wrote.
			this.Control();
		}
	}
	private IEnumerator ceshi()
	{
		while (this.isgo_)
		{
			Vector3 butv3 = this.UICam.ScreenToWorldPoint(Input.mousePosition);
			// The pointer's world position is shifted 100 units downward before its angle against
			// the upward vector is taken.
			Vector2 v2_ = new Vector2(butv3.x, butv3.y - 100f);
			int Ang = (int)LannotecUtils.AngleBetween(new Vector2(0f, 0.001f), v2_);
			// Angles beyond ±140 end the loop, so the dial stops following the pointer until the
			// next press.
			if (Ang > 140 || Ang < -140)
			{
				break;
			}
			Ang += 180;
			// Adding 180 maps the allowed range -140..140 to 40..320, which is fill 0.111..0.889.
			// For example, angle 0 becomes 180 and fill 0.5.
			this.spr6.fillAmount = (float)Ang / 360f;
			float percent = LannotecUtils.fmtToPct(1f - this.fillamount);
			this.DEVICEDATA.epData = Mathf.RoundToInt(percent * 100f).ToString();
			this.updateUI();
			yield return 1;
		}
		yield return 1;
		yield break;
	}
	private void Button_x_onclick(GameObject go)
	{
		base.gameObject.active = false;
	}
}
