// Stand-in for UnityEngine.UI.Graphic: the colour and raycast flag shared by Text and Image (nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }
}
