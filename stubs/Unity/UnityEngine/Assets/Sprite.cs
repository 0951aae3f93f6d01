// Stand-in for UnityEngine.Sprite (Unity engine): a placeholder image asset: the texture and the rectangle of it it shows.
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D m_Texture;
        private Rect m_Rect;

        internal Sprite()
        {
        }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_Texture = texture;
            sprite.m_Rect = rect;
            sprite.name = texture != null ? texture.name : "";
            return sprite;
        }
    }
}
