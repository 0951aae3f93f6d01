using UnityEngine;

/// <summary>
/// 常用颜色
/// </summary>
public class MyColor
{
    //连线颜色
    public static Color Blue = new Color(0.2f, 0.6f, 1f);

    //地板底色, the tint under the floor texture (white keeps the texture as it is)
    public static Color32[] floorColors = new Color32[] { new Color32(255, 255, 255, 255) };
}
