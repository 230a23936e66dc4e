/*
 * Flickers a renderer's main texture by stepping through m_Textures every flickerRate seconds, and
 * can sway the texture offset on a sine. Lista picks the next texture, and Update applies the
 * current texture and the offset every frame.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour
{
    public Renderer m_Renderer;

    public Texture[] m_Textures;

    /// <summary>
    /// Index into m_Textures; the first step moves it to 1 before any texture is chosen.
    /// </summary>
    int i;

    // the flickering FX, freq in seconds between 2 new textures
    public float flickerRate = 0.09f;

    private float nextFlicker;

    private Texture currentTexture;

    //
    // Some self-scroller-fx
    [Space(10)]
    [Header("Extrat")]
    public bool animateXTranslation;
    public bool animateYTranslation;

    // Anim speed
    public float translationSpeed = 20f;

    // Sin variables
    private float offsetX;
    private float offsetY;

    void Start ()
    {
        if (m_Renderer == null && GetComponent<Renderer>() != null)
        {
            m_Renderer = GetComponent<Renderer>();
        }
    }

	void Update ()
    {
        if (Time.time > nextFlicker)
        {
            Lista();
            nextFlicker = Time.time + flickerRate;
        }

        m_Renderer.material.mainTexture = currentTexture;

        if(animateXTranslation || animateYTranslation)
        {
            if (animateXTranslation)
            {            
                // Offset stays within −0.5..0.5, with a period of 2π/translationSpeed, about 0.31
                // s at 20. Both axes use the same phase, so enabling both moves the texture
                // diagonally.
                offsetX = 0.5f * Mathf.Sin(Time.time * translationSpeed);
            }
            
            if (animateYTranslation)
            {
                offsetY = 0.5f * Mathf.Sin(Time.time * translationSpeed);
            }
        }
        else
        {
            // With both axes off, the offset is reset every frame.
            offsetX = 0;
            offsetY = 0;
        }
        m_Renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
    }

    void Lista()
    {
        i++;
        if (i >= m_Textures.Length || i < 0)
        {
            i = 0;
        }

        if (m_Textures == null || m_Textures.Length < 1)
        {
            return;
        }

        // A null slot keeps the previous texture for another flickerRate.
        if (m_Textures[i] == null)
        {
            return;
        }

        currentTexture = m_Textures[i];
   
    }
}
