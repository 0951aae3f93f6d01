/*
 * A UI marker for one plan point. Clicking it makes its pointKey the selected point in
 * Make2D.m_Instance, and the setters change its label, sprite, colour and square size. Awake
 * caches the Image and its RectTransform, which the setters use.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PointControl : MonoBehaviour , IPointerClickHandler
{
	public Text text ;
	public string pointKey ;
	public GameObject controlObject;

	public Vector2 point ;

	Image image ;
	RectTransform rtf;//矩阵变换

	public void Awake(){
		image = gameObject.GetComponent <Image>();
		rtf = image.rectTransform;
	}

	public void OnMouseDrag ()
	{
	}

	#region IPointerClickHandler implementation

	public void OnPointerClick (PointerEventData eventData)
	{
		Make2D.m_Instance.selectPointKey = pointKey;
	}

	#endregion

	public void onMouseDown(){
	}
	public void onMouseUp(){
	}

	public void SetText(string str){
		text.text = str;
	}
	public void SetImage(Sprite s){
		image.sprite = s;
	}
	public void SetSize(float size){
		rtf.sizeDelta = new Vector2 (size, size);
	}

	public void SetColor(Color c){
		
		image.color = c;
	}
}
