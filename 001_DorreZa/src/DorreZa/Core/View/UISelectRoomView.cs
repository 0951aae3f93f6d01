/*
 * Exposes the room type selection screen's widgets. Setters attach click and double-click
 * callbacks to the next button and the two choice buttons, and SetSelectKuang moves the selection
 * frame onto the chosen object.
 */
using UnityEngine;
using DorreZa.Net;

namespace DorreZa.Core.View
{
	public class UISelectRoomView:MonoBehaviour
	{
		[SerializeField]
		private UIButton nextButton;
		[SerializeField]
		private GameObject buttonYuzhi;
		[SerializeField]
		private GameObject buttonZidingyi;
		[SerializeField]
		private GameObject selectKuang;

		public void SetNextButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(nextButton.gameObject).onClick = callback;
		}

		public void SetYuzhiButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(buttonYuzhi).onClick = callback;
		}

		public void SetZidingyiButtonOnClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(buttonZidingyi).onClick = callback;
		}

		public void SetYuzhiButtonOnDoubleClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(buttonYuzhi).onDoubleClick = callback;
		}

		public void SetZidingyiButtonOnDoubleClick(UIEventListener.VoidDelegate callback)
		{
			UIEventListener.Get(buttonZidingyi).onDoubleClick = callback;
		}

		public void SetSelectKuang(GameObject go)
		{
			// Reparenting and then zeroing the local position centers the frame on the target,
			// whatever its earlier parent.
			selectKuang.transform.parent = go.transform;
			selectKuang.transform.localPosition = Vector3.zero;
		}
	}
}
