/*
 * Component on a placed item that keeps its item, device and port data and toggles the hint images
 * in powerImages.
 */
using UnityEngine;
using DorreZa.Utils;
using UnityEngine.UI;
using System.Collections.Generic;
using DorreZa.Net;

public class Furniture :MonoBehaviour {
	public ItemData itemData;
	public int ID;
	public MdeviceData deviceData;
	public List<Image> powerImages;
	public List<Data> portDataList;

	/// <summary>
	/// 显示开关提示图片.
	/// </summary>
	public void ShowImage(bool isShow)
	{
			for(int i=0;i<powerImages.Count;i++)
			{
				
							if(isShow)
							{
									// Only activates images that are inactive, while hiding sets
									// every image inactive.
									if(!powerImages[i].gameObject.activeSelf)
									{
											powerImages[i].gameObject.SetActive(true);
									}
							}
							else
							{
									powerImages[i].gameObject.SetActive(false);
							}
							
					
			}
	}
	/// <summary>
	/// 显示亮度的提示图片
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void ShowLightImage(bool isShow)
	{

			Debug.LogWarning("ShowLightImage");
			if(isShow)
			{
					// Works only on the second image, so powerImages needs at least two entries or
					// this throws.
					if(!powerImages[1].gameObject.activeSelf)
					{
						powerImages[1].gameObject.SetActive(true);
					}
			}
			else
			{
					powerImages[1].gameObject.SetActive(false);
			}
			
		
	}
}
