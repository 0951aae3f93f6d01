using UnityEngine;

/// <summary>
/// Attaching this script to any object will make it center the scroll view it's in when it's clicked on.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center Scroll View on Click")]
public class UICenterOnClick : MonoBehaviour
{
	void OnClick ()
	{
		UICenterOnChild centerOnChild = NGUITools.FindInParents<UICenterOnChild>(gameObject);
		UIPanel panel = NGUITools.FindInParents<UIPanel>(gameObject);

		if (centerOnChild != null)
		{
			// When the helper exists but is disabled, nothing scrolls.
			if (centerOnChild.enabled) centerOnChild.CenterOn(transform);
		}
		else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{
			UIScrollView sv = panel.GetComponent<UIScrollView>();
            // Negating the element's position in panel space moves the panel so the element lands
            // on its origin.
            Vector3 targetLocalPos = -panel.cachedTransform.InverseTransformPoint(transform.position);
            // Axes the scroll view cannot move keep their current position.
            if (!sv.canMoveHorizontally) targetLocalPos.x = panel.cachedTransform.localPosition.x;
            if (!sv.canMoveVertically) targetLocalPos.y = panel.cachedTransform.localPosition.y;
            SpringPanel.Begin(panel.cachedGameObject,targetLocalPos, 6f);
        }
	}

    public void OnClickCeneter()
    {
        OnClick();
    }
}
