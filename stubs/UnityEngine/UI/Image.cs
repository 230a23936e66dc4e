// Stand-in for UnityEngine.UI.Image: holds its sprite.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
