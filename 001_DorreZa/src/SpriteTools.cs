using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 图片工具: top-view sprites from the image package and the plan images made from them.
/// </summary>
public class SpriteTools
{
    /// <summary>
    /// The sprite of the package texture of that name, null when the package has none.
    /// </summary>
    public static Sprite LoadSprite(string name)
    {
        Texture2D texture = LoadModelImageResources.GetTexture(name);
        if (texture == null)
        {
            return null;
        }
        return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// A plan image under parent, tagged and named tag, at pos, width by height in plan units or
    /// the sprite's own size when nativeSize is set.
    /// </summary>
    public static Image CreatImage(Sprite sprite, Transform parent, string tag, Vector2 pos, float width, float height, bool nativeSize)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        Image image = go.AddComponent<Image>();
        image.sprite = sprite;
        image.rectTransform.SetParent(parent, false);
        image.rectTransform.anchoredPosition = pos;
        if (nativeSize)
        {
            image.SetNativeSize();
        }
        else
        {
            image.rectTransform.sizeDelta = new Vector2(width, height);
        }
        return image;
    }
}
