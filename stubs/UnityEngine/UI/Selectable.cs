// Stand-in for UnityEngine.UI.Selectable: interactable flag, transition kind, and Select() as the one currently selected control.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;

        public static Selectable currentSelected { get; private set; }

        public void Select()
        {
            currentSelected = this;
        }
    }
}
