using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gives keyboard and joystick navigation a starting button.
/// </summary>
public class CanvasFirstButton : MonoBehaviour { // for keyboard / joystick mapping 
	public Button firstSelected;

	void OnEnable () {
		// Runs on every enable, so the selection is restored each time the canvas is shown again.
		firstSelected.Select();
	}

}
