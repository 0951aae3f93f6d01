// Stand-in for UISprite (NGUI store asset): a widget showing a named sprite of an atlas; holds the name.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
