/*
 * Holds the 2D and X button transforms of the 3D home panel. It lets Home3DView install their
 * click handlers and show or hide the X button.
 */
using UnityEngine;

public class UIHome3DView : MonoBehaviour
{
	[SerializeField] Transform Btn_2D;
	[SerializeField] Transform Btn_X;

	public void ShowBtn_X(bool show)
	{
		Btn_X.gameObject.SetActive(show);
	}

	public void SetBtn_2DOnClick(UIEventListener.VoidDelegate callBack)
	{
		UIEventListener.Get(Btn_2D.gameObject).onClick = callBack;
	}

	public void SetBtn_XOnClick(UIEventListener.VoidDelegate callBack)
	{
		UIEventListener.Get(Btn_X.gameObject).onClick = callBack;
	}
}
