// Stand-in for UITexture (NGUI store asset): a widget showing a texture; holds the texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture { get; set; }
}
