// Stand-in for UIButton (NGUI store asset): a button's enabled state (a disabled button takes no touches; its collider is
// switched with it) and its normal-state sprite, shown on the object's UISprite.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    bool mEnabled = true;
    string mNormalSprite;

    public bool isEnabled
    {
        get
        {
            Collider col = GetComponent<Collider>();
            return enabled && mEnabled && (col == null || col.enabled);
        }
        set
        {
            mEnabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
                col.enabled = value;
        }
    }

    // Until set, the sprite the object shows.
    public string normalSprite
    {
        get
        {
            if (mNormalSprite == null)
            {
                UISprite sprite = GetComponent<UISprite>();
                if (sprite != null)
                    mNormalSprite = sprite.spriteName;
            }
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
                sprite.spriteName = value;
        }
    }
}
