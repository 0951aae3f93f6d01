using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 标尺: the size ruler drawn along a wall, a selection side or from an item to the nearest wall,
/// laid from one plan point to another with its length written on it.
/// </summary>
public class Staff : MonoBehaviour
{
    //长度文字
    public Text lengthText;

    /// <summary>
    /// Centres the ruler between the two points, stretches it to their distance, turns it along
    /// them and shows the distance in plan units (centimetres).
    /// </summary>
    public void UpdateStaff(Vector2 start, Vector2 end)
    {
        Vector2 dir = end - start;
        RectTransform rect = GetComponent<RectTransform>();
        rect.anchoredPosition = (start + end) / 2;
        rect.sizeDelta = new Vector2(dir.magnitude, rect.sizeDelta.y);
        rect.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        lengthText.text = Mathf.RoundToInt(dir.magnitude).ToString();
    }
}
