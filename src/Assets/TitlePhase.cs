/*
 * Switches between menu panels. Start shows panel 0 and reopens panel 1 if the season menu was
 * left open and the tutorial is done. SetPhase shows one clamped panel and records whether a panel
 * past 0 is open. Until the tutorial is done, SetPhase instead starts the game at stage 0.
 */
using UnityEngine;

public class TitlePhase : MonoBehaviour
{
    public GameObject[] panels;

    void Start()
    {
        HidePanels();

        panels[0].SetActive(true);

        if(GeneralManager.Instance.isSeasonMenuOpen() && GeneralManager.Instance.isTutorialDone())
        {
            SetPhase(1);
        }
    }

    public void SetPhase(int i)
    {
        if(!GeneralManager.Instance.isTutorialDone())
        {
            TutorialOverride();
            return;
        }



        HidePanels();

        // Keeps the index in range; with 5 panels, a request for 9 shows panel 4.
        i = Mathf.Clamp(i, 0, panels.Length - 1);
        panels[i].SetActive(true);

        if(i > 0)
        {
            GeneralManager.Instance.OpenSeasonMenu(true);
        }
        else
        {
            GeneralManager.Instance.OpenSeasonMenu(false);
        }
    }

    private void HidePanels()
    {
        foreach (GameObject g in panels)
        {
            g.SetActive(false);
        }
    }

    /// <summary>
    /// Sends an unfinished tutorial straight into the game at stage index 0 and season 0, playing
    /// the menu click and turning the ambient sound off.
    /// </summary>
    private void TutorialOverride()
    {
        PlayerPrefs.SetInt("StageIndex", 0);
        GeneralManager.Instance.seasonID = 0;

        if (SoundManager.Instance)
        {
            SoundManager.Instance.MenuClick();
            SoundManager.Instance.PlayAmbient(false);
        }

        GeneralManager.Instance.GoTo("game");
    }

}
