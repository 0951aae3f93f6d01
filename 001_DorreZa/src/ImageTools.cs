/*
 * Holds floor textures that survive scene loads; m_Instance is set by the first instance to wake.
 */
using UnityEngine;

using UnityEngine.EventSystems;


using UnityEngine.UI;

public class ImageTools : MonoBehaviour
{
    public static ImageTools m_Instance;

    [SerializeField]
    private Texture[] FloorTextures;


    public ImageTools()
    {
    }
    void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
    }
    // Use this for initialization
    void Start()
    {
        
    }
    void Update()
    {

    }
    #region 地板材质处理
    public Texture GetFloorTexture(int type)
    {
        // A negative type falls back to the first texture.
        if (type < 0)
        {
            type = 0;
        }
        return FloorTextures[type];
    }
    #endregion

}
