// Stand-in for UnityEngine.Canvas: holds the UI scale factor.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }
}
