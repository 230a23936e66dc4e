/*
 * Builds a grid of x columns by y rows from copies of startIcon, one per powerup id counted row by
 * row. Each copy gets the powerup's name and icon, full colour when unlocked, faded when locked,
 * and transparent with no click id when it has no sprite. Spacing comes from the template width
 * and canvas scale, and the template is hidden afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconsLayout : MonoBehaviour
{
    public Canvas myCanvas;
    public GameObject startIcon;
    public int x = 8;
    public int y = 9;
    private int padding = 62;
    private int id;

    private Vector3 startPos;
    

	void Start ()
    {
        Vector2 size = startIcon.GetComponent<RectTransform>().sizeDelta;

        // Spacing is icon width minus 14, both scaled by the canvas, truncated to int; e.g. width
        // 76 at scale 1 gives 62.
        padding = (int)(size.x * myCanvas.scaleFactor - (14.0f * myCanvas.scaleFactor));
        // Shifts the start left by half a row so the row centres on the template; with x 8 that is
        // 3.5 spacings.
        startPos = startIcon.transform.position - Vector3.right * padding * ((x-1) / 2.0f);

        for (int i = 0; i < y; i++)
        {
            for (int j = 0; j < x; j++)
            {
                GameObject icon = Instantiate(startIcon);

                icon.transform.SetParent(startIcon.transform.parent, false);

                // id runs on across rows, so row i, column j gets i * x + j; e.g. with x 8, row 2
                // column 3 is id 19.
                icon.name = "icon_" + GeneralManager.Instance.getPowerupName(id);

                Image icoImage = icon.GetComponent<Image>();
                icoImage.sprite = GeneralManager.Instance.getPowerupIcon(id);

                // Columns go right and rows go down by the same spacing.
                icon.transform.position = startPos + Vector3.right * padding * j - Vector3.up * padding * i;

                if (icoImage != null)
                {
                    
                    // Cells without a sprite are made transparent and skip the click setup below.
                    if (icoImage.sprite == null)
                    {
                        icoImage.color = Color.clear;
                    }
                    else {
                        if (GeneralManager.Instance.isPowerupUnlocked(GeneralManager.Instance.getPowerupName(id)))
                        {
                            
                            icoImage.color = Color.white;
                        }
                        else {

                            // Locked icons are drawn at 40% alpha; ones about to unlock also get
                            // an AnimImageAlpha component unless the powerups purchase is
                            // recorded.
                            icoImage.color = new Color(1.0f, 1.0f, 1.0f, 0.4f);

                            if (!GeneralManager.Instance.isPowerupsIAPPurchased() && GeneralManager.Instance.isPowerupAboutToUnlock(id))
                            {
                                icoImage.gameObject.AddComponent<AnimImageAlpha>();
                            }
                            
                        }

                        icoImage.raycastTarget = true;
                        icoImage.gameObject.GetComponent<PowerupMenuButton>().SetID(id);
                    }
                }

                id++;
            }
        }

        // The template is hidden only after the loop, so every copy is made from an active
        // template.
        startIcon.SetActive(false);
    }
	
	

}
