/*
 * Builds a stage-select grid at runtime by cloning startIcon: an optional separate icon for stage
 * 0, then x×y icons laid out under it, each showing the stageSprites entry with the same index.
 * Every icon gets a StageSelectButton carrying its stage index and the scene's StageLibrary.
 * UpdateColors dims locked stages, and Update moves the selector onto the current stage's icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Serializable record of a stage's name and its unlocked and completed flags.
/// </summary>
[System.Serializable]
public class StageData
{
    public bool unlocked;
    public bool completed;
    public string myName = "?";

    public StageData(string nam, bool unl)
    {
        myName = nam;
        unlocked = unl;
    }
}

public class StageIcons : MonoBehaviour
{
    public Canvas myCanvas;

    public int x = 10;
    public int y = 10;

    public Image selector;
    
    public Sprite[] stageSprites;

    public Image[] stageIcons;

    int padding = 55;

    bool separateZeroLevel = true;

    private float tmpAlpha;

    private Color[] iconColors;

    void Start()
    {
        int count = x * y;
        if (separateZeroLevel) { count++; };
        stageIcons = new Image[count];
        Vector2 icondims = startIcon.GetComponent<RectTransform>().sizeDelta;
        // Spacing is the icon width minus 12, both scaled by the canvas scale factor; a width of
        // 80 at scale 1 gives 68.
        padding = (int)((icondims.x * myCanvas.scaleFactor) - 12 * myCanvas.scaleFactor);

        if (separateZeroLevel)
        {
            GameObject instance = Instantiate(startIcon);
            instance.name = "row0_intro";
            instance.transform.SetParent(startIcon.transform.parent, false);
            instance.transform.position = startIcon.transform.position;
            // The grid starts one row below the intro icon and is shifted left by half the row
            // width so it centers under it; with x=10 that is 4.5 spacings.
            startPos = startIcon.transform.position - Vector3.up * padding 
                - Vector3.right * padding * ((float)(x - 1) / 2f);

            Image imgr = instance.GetComponent<Image>();
            stageIcons[0] = imgr;
            if (imgr != null)
            {
                imgr.sprite = stageSprites[0];
                if (imgr.sprite == null) { imgr.color = Color.clear; }
                else { imgr.color = Color.white; }
            }

            instance.SetActive(false);
            // Moves id to 1 so the grid icons take stage indices after the intro icon.
            id++;
        }


        for (int i = 0; i < y; i++)
        {
            for (int e = 0; e < x; e++)
            {
                GameObject instance = Instantiate(startIcon);
                int ii = (i+1);
                int ee = (e+1);
                instance.name = "row" + ii + "__" + ee;
                instance.transform.SetParent(startIcon.transform.parent, false);
                instance.transform.position = startPos + Vector3.right * padding * e - Vector3.up * padding * i;
                Image img = instance.GetComponent<Image>();
                // id keeps counting across rows, so with the intro icon and x=10 the icon at row
                // 1, column 2 (zero-based) gets index 13.
                stageIcons[id] = img;
                if(img != null)
                {
                    img.sprite = stageSprites[id];
                    if (img.sprite == null) { img.color = Color.clear; }
                    else { img.color = Color.white; }                    
                }
                
                id++;
            }
        }

        startIcon.SetActive(false);

        iconColors = new Color[stageIcons.Length];

        StageLibrary sl = (StageLibrary)FindObjectOfType(typeof(StageLibrary));
        for (int e = 0; e < iconColors.Length; e++)
        {
            iconColors[e] = Color.white;
            if (stageIcons[e] != null)
            {
                stageIcons[e].raycastTarget = true; // if true, disable active CANVAS's raycast filter
                stageIcons[e].gameObject.AddComponent<StageSelectButton>();
                stageIcons[e].gameObject.GetComponent<StageSelectButton>().SetID(e);
                stageIcons[e].gameObject.GetComponent<StageSelectButton>().SetLibrary(sl);
            }
        }
        UpdateColors();
    }

    public void UpdateColors()
    {
        for (int e = 0; e < iconColors.Length; e++)
        {
            // Unlocked stages get full alpha and locked ones 0.4, while icons without a sprite
            // stay fully transparent.
            if (GeneralManager.Instance.isStageUnlocked(e)) { iconColors[e].a = 1f; }
            else { iconColors[e].a = 0.4f; }
            stageIcons[e].color = stageIcons[e].sprite == null ? Color.clear : iconColors[e];
        }
    }

    private int valinta;

    void Update()
    {
        valinta = GeneralManager.Instance.getCurrentStageIndex();

        valinta = Mathf.Clamp(valinta, 0, 100);

        selector.transform.position = stageIcons[valinta].transform.position;
    }

    public GameObject startIcon;

    private int id;

    private Vector3 startPos;
}
