/*
 * Holds the floor info panel's widgets: two layers switched by ShowInfo1 and ShowInfo2, the rotate
 * and scale inputs, a style sprite, a position marker, and the buttons whose handlers
 * FloorInfoView installs. InitFloor fills the fields from a MeshData, and the getters return what
 * the inputs' labels show.
 */
using UnityEngine;

public class UIFloorInfoView : MonoBehaviour
{
	[SerializeField] GameObject Layer2;
	[SerializeField] GameObject Layer3;

	[SerializeField] UIInput InputRotate;
	[SerializeField] UIInput InputScale;

	[SerializeField] Transform BtnStyle;
	[SerializeField] UISprite SpriteStyle;

	[SerializeField] Transform BtnClose2;
	[SerializeField] Transform BtnBack;

	[SerializeField] Transform BtnClose;

	[SerializeField] Transform TagTF;
	[SerializeField] Transform[] BtnColors;

	public void SetBtnStyleOnClick(UIEventListener.VoidDelegate callBack)
	{
		UIEventListener.Get(BtnStyle.gameObject).onClick = callBack;
	}

	public void SetBtnClose2OnPress(UIEventListener.BoolDelegate callBack)
	{
		UIEventListener.Get(BtnClose2.gameObject).onPress = callBack;
	}

	public void SetBtnBackOnClick(UIEventListener.VoidDelegate callBack)
	{
		UIEventListener.Get(BtnBack.gameObject).onClick = callBack;
	}

	public void SetBtnCloseOnPress(UIEventListener.BoolDelegate callBack)
	{
		UIEventListener.Get(BtnClose.gameObject).onPress = callBack;
	}

	public void SetBtnColors(int index, UIEventListener.VoidDelegate callBack)
	{
		UIEventListener.Get(BtnColors[index].gameObject).onClick = callBack;
	}

	public void InitFloor(DorreZa.Net.MeshData mdata)
	{
		// Text goes on the input's label, which is where GetInputRotate and GetInputScale read
		// from.
		InputRotate.label.text = "" + mdata.angel;
		InputScale.label.text = "" + mdata.scale;
		// A style below zero leaves the sprite as it was. Otherwise the sprite name is one more
		// than the style, so style 0 shows sprite "1".
		if (mdata.style > -1)
		{
			SetSpriteStyle((mdata.style + 1) + "");
		}
	}

	public void ShowInfo1()
	{
		Layer2.SetActive(true);
		Layer3.SetActive(false);
	}

	public void ShowInfo2()
	{
		Layer2.SetActive(false);
		Layer3.SetActive(true);
	}

	public string GetInputRotate()
	{
		return InputRotate.label.text;
	}

	public string GetInputScale()
	{
		return InputScale.label.text;
	}

	public void SetSpriteStyle(string spriteName)
	{
		SpriteStyle.spriteName = spriteName;
	}

	public void SetTagTF(Vector3 vector3)
	{
		TagTF.localPosition = vector3;
	}
}
