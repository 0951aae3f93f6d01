/*
 * Decodes the assigned texture with QRCodeDecodeController's static decoder and shows the returned
 * string in the assigned UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DecodeByStaticPic : MonoBehaviour
{

    public Texture2D targetTex;
    public Text resultText;
    
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
    public void Decode()
    {
        string re = QRCodeDecodeController.DecodeByStaticPic(targetTex);
        resultText.text = re;
    }
}
