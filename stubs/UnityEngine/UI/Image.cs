// Stand-in for UnityEngine.UI.Image: holds its sprite and fill amount (0..1).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        [SerializeField] float m_FillAmount = 1f;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }
    }
}
