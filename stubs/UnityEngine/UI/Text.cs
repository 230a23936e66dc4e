// Stand-in for UnityEngine.UI.Text: holds the string it would show.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }
}
