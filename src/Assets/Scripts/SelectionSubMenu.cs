/*
 * Runs the selection screen, which shows one of four panels (mode, stages, helicopter, waves) and
 * keeps the helicopter model visible only while the helicopter panel is up. On enable it picks the
 * opening panel from PlayerPrefs flags. After that, SwitchMenuTo jumps straight to a panel and
 * SwitchMenu(int) steps forward or back. Both tell GeneralManager whether the vehicle phase or the
 * stage phase is active. The silent flag mutes the click sound for the switch made during enable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectionSubMenu : MonoBehaviour {

	int currentMenu;
	public GameObject blackFrame;
	public GameObject heliMenu;
	public GameObject stagesMenu;
	public GameObject modeMenu;
	public GameObject wavesMenu;
	public GameObject heliMeshRoot;
	public Text season;
	bool silent = true;

	void OnEnable () {
		season.text = "SEASON " + GeneralManager.Instance.strSeasonID();
		currentMenu = 0;

		// A newly unlocked or completed stage opens the stages panel, and these stage flags are
		// not cleared here. Otherwise a new helicopter unlock opens the helicopter panel and
		// clears its flag, so that case triggers only once.
		if(PlayerPrefs.GetInt("StageWasUnlocked") > 0 || PlayerPrefs.GetInt("StageWasCompleted") > 0){
			currentMenu = 1;
		} else if(PlayerPrefs.GetInt("HeliWasUnlocked") > 0){
			PlayerPrefs.SetInt("HeliWasUnlocked", 0);
			currentMenu = 2;
		}
		SwitchMenuTo(currentMenu);
		silent = false;
	}

	/// <summary>
	/// Flips the helicopter and stage panels against each other without changing currentMenu or
	/// notifying GeneralManager.
	/// </summary>
	public void SwitchMenu(){
		SoundManager.Instance.MenuClick();
		heliMenu.SetActive(!heliMenu.activeSelf);
		stagesMenu.SetActive(!stagesMenu.activeSelf);
		heliMeshRoot.SetActive(heliMenu.activeSelf);
	}

	void Update(){
		
		if(Input.GetButtonDown("Cancel")){
			// Cancel steps back one panel and stops at the mode panel.
			SwitchMenu(-1);
		}
	}

	public void EndlessSurvival(){
		// Stores stage index 101, then jumps straight to the helicopter panel.
		PlayerPrefs.SetInt("StageIndex", 101);
		SwitchMenuTo(2);
	}

	public void SwitchMenuTo(int target){
		if(!silent)
			SoundManager.Instance.MenuClick();
		
		currentMenu = target;
		// Targets outside 0 to 3 are clamped; for example, 5 opens the waves panel.
		if(currentMenu > 3){
			currentMenu = 3;
		} else if(currentMenu < 0){
			currentMenu = 0;
		}

		if(currentMenu == 0){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(false);
			modeMenu.SetActive(true);
		}else if(currentMenu == 1){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(true);
			// Opening the stages panel resets the stored stage index to the highest stage.
			PlayerPrefs.SetInt("StageIndex", GeneralManager.Instance.getHighestStage());
			wavesMenu.SetActive(false);
			modeMenu.SetActive(false);
		}else if(currentMenu == 2){
			heliMenu.SetActive(true);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(false);
			modeMenu.SetActive(false);
		}else if(currentMenu == 3){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(true);
			modeMenu.SetActive(false);
		}
		heliMeshRoot.SetActive(heliMenu.activeSelf);

		if(heliMenu.activeSelf){
			GeneralManager.Instance.ChangeMenu(MenuPhase.Vehicle);
		}else{
			GeneralManager.Instance.ChangeMenu(MenuPhase.Stage);
		}
	}

	public void SwitchMenu(int dir){
		if(!silent)
			SoundManager.Instance.MenuClick();
		
		// A forward step from stage index 0 skips the helicopter panel and loads the game scene
		// directly. A forward step is refused while the current stage is locked.
		if(dir > 0 && GeneralManager.Instance.getCurrentStageIndex() == 0){
			SkipToIntro();
			return;
		}else if(dir > 0 && !GeneralManager.Instance.isStageUnlocked(GeneralManager.Instance.getCurrentStageIndex())){
			Debug.Log("Stage " + GeneralManager.Instance.getCurrentStageIndex() + " locked.");
			return;
		}
		currentMenu += dir;
		// Stepping is clamped to 0 to 2, so a forward step from the helicopter panel stays there,
		// and the waves panel opens only through SwitchMenuTo.
		if(currentMenu > 2){
			currentMenu = 2;
		} else if(currentMenu < 0){
			currentMenu = 0;
		}

		if(currentMenu == 0){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(false);
			modeMenu.SetActive(true);
		}else if(currentMenu == 1){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(true);
			PlayerPrefs.SetInt("StageIndex", GeneralManager.Instance.getHighestStage());
			wavesMenu.SetActive(false);
			modeMenu.SetActive(false);
		}else if(currentMenu == 2){
			heliMenu.SetActive(true);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(false);
			modeMenu.SetActive(false);
		}else if(currentMenu == 3){
			heliMenu.SetActive(false);
			stagesMenu.SetActive(false);
			wavesMenu.SetActive(true);
			modeMenu.SetActive(false);
		}

		heliMeshRoot.SetActive(heliMenu.activeSelf);
		if(heliMenu.activeSelf){
			GeneralManager.Instance.ChangeMenu(MenuPhase.Vehicle);
		}else{
			GeneralManager.Instance.ChangeMenu(MenuPhase.Stage);
		}
	}

	void SkipToIntro(){
		if(SoundManager.Instance != null)
			SoundManager.Instance.PlayAmbient(false);
		GeneralManager.Instance.GoTo("game");
	}

	/// <summary>
	/// Shows the black frame, swaps the helicopter and stage panels, then hides the frame again,
	/// with each step waiting one frame.
	/// </summary>
	IEnumerator PreSelect(){
		yield return StartCoroutine(BlackFrame());
		heliMenu.SetActive(!heliMenu.activeSelf);
		stagesMenu.SetActive(!stagesMenu.activeSelf);
		yield return StartCoroutine(RemoveBlackFrame());
	}

	IEnumerator BlackFrame(){
		blackFrame.SetActive(true);
		yield return null;
	}

	IEnumerator RemoveBlackFrame(){
		blackFrame.SetActive(false);
		yield return null;
	}
}
