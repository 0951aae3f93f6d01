/*
 * Shows a device's on/off state as one of two mutually exclusive buttons and sends open or close
 * commands through OverallSituation when they are clicked. SetControl copies the device identity
 * into private fields that the click handler later uses, so it must run before the buttons are
 * pressed. _SetControl applies an update only when it matches the stored endpoint, type and
 * device.
 */
using UnityEngine;

public class OpenAndClose : MonoBehaviour
{
	public ObnoLix._DEVICE_DATA DEVICEDATA;

	private string GWID;

	private string DEVID;

	private string TYPE;

	private string EP;

	private string EPDATA;

	public GameObject Button_off;

	public GameObject Button_on;

	public GameObject ALLOFF;
	private void Start()
	{
		UIEventListener.Get(this.ALLOFF).onClick = new UIEventListener.VoidDelegate(this.Button_x_onclick);
		UIEventListener.Get(this.Button_off).onClick = new UIEventListener.VoidDelegate(this.Button_offon_onclick);
		UIEventListener.Get(this.Button_on).onClick = new UIEventListener.VoidDelegate(this.Button_offon_onclick);
	}
	public void _SetControl(ObnoLix._DEVICE_DATA data)
	{
		if (data.ep == this.EP && data.type == this.TYPE && data.devID == this.DEVID)
		{
			this.GWID = data.gwID;
			this.DEVID = data.devID;
			this.EPDATA = data.epData;
			this.TYPE = data.type;
			this.EP = data.ep;
			this.setstatus(this.EPDATA);
		}
	}
	public void SetControl(ObnoLix._DEVICE_DATA data)
	{
		this.GWID = data.gwID;
		this.DEVID = data.devID;
		this.EPDATA = data.epData;
		this.TYPE = data.type;
		this.EP = data.ep;
		this.setstatus(this.EPDATA);
	}
	private void Button_offon_onclick(GameObject go)
	{
		// The handler tells the buttons apart by GameObject name. Clicking the visible on button
		// sends close and shows the off button, and clicking the off button does the reverse.
		if (go.name == "Button_on")
		{
			OverallSituation.WL_UNIVERSALCONTROL_CLOSE(this.GWID, this.DEVID, this.TYPE, this.EP);
			this.Button_off.active = true;
			this.Button_on.active = false;
		}
		else
		{
			OverallSituation.WL_UNIVERSALCONTROL_OPEN(this.GWID, this.DEVID, this.TYPE, this.EP);
			this.Button_off.active = false;
			this.Button_on.active = true;
		}
	}
	public void setstatus(string epdata)
	{
		// Only "1" and "0" change visibility. Any other value, including null, leaves the buttons
		// as they are and only logs a message.
		if (epdata == "1")
		{
			this.Button_off.active = false;
			this.Button_on.active = true;
		}
		else if (epdata == "0")
		{
			this.Button_off.active = true;
			this.Button_on.active = false;
		}
		else
		{
			UnityEngine.Debug.Log("数值传输有误");
		}
	}
	private void Button_x_onclick(GameObject go)
	{
		base.gameObject.active = false;
	}
}
