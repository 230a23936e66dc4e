/*
 * Manages the on-screen dash button and three powerup slots in napisto. Index 0 is the dash button
 * and indices 1 to 3 hold picked powerups; the code assumes exactly these four entries. AddPowerup
 * fills the first free slot, or overwrites slot 3 when all are full. The int overload of
 * UsePowerup empties a slot and also tells GameManager to apply it. The dash animation pauses
 * while any powerup is held, and a tutorial finger is moved by Update until a powerup or dash is
 * used.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class Nappisysteemi : MonoBehaviour {
	public Sprite emptySprite;
	public Napisto[] napisto;
	public RectTransform finger;
	/// <summary>
	/// Slot that AddPowerup filled most recently; TutorializePowerups points the finger there.
	/// </summary>
	int latestSlotOccupied;
	/// <summary>
	/// Button positions cached in Start, indexed like napisto.
	/// </summary>
	Vector3[] paikat;
	float nextMove;
	bool dashTutorial;
	bool tutorialEnabled;
	/// <summary>
	/// White at 40% alpha, used for empty slots and the faded dash button.
	/// </summary>
	Color transparent = new Color(1f, 1f, 1f, 0.4f);
	Color powerupColor = Color.white;
	/// <summary>
	/// Seconds of real time between finger hops in the powerup tutorial.
	/// </summary>
	float moveRate = 0.35f;
	/// <summary>
	/// Next slot the finger visits; Update keeps it within 1 to 3.
	/// </summary>
	int nextSpot = 1;

	[System.Serializable]
	public class Napisto {
		public string buttonName;
		public Text buttonText;
		public Image buttonImage;
		public Button buttonScript;
		public AnimScale buttonAnim;
		public bool occupied;
	}

	/// <summary>
	/// The counters below start at index 1, so the dash button never counts as a powerup.
	/// </summary>
	public bool isAnyPowerupPicked () {
		for (int i = 1; i < napisto.Length; i++) {
			if (napisto[i].occupied) {
				return true;
			}
		}
		return false;
	}

	public bool areAllSlotsOccupied () {
		for (int i = 1; i < napisto.Length; i++) {
			if (!napisto[i].occupied) {
				return false;
			}
		}
		return true;
	}

	public int numberOfSlotsOccupied () {
		int count = 0;
		for (int i = 1; i < napisto.Length; i++) {
			if (napisto[i].occupied) {
				count++;
			}
		}
		return count;
	}

	public List<string> CurrentPowerups () {
		List<string> names = new List<string>();
		if (isAnyPowerupPicked()) {
			for (int i = 1; i < napisto.Length; i++) {
				if (napisto[i].occupied) {
					names.Add(napisto[i].buttonName);
				}
			}
		}
		return names;
	}

	/// <summary>
	/// Returns the name in the highest occupied slot, or an empty string when none is occupied.
	/// Newlines become spaces, so A\nB comes back as A B.
	/// </summary>
	public string getLastPowerup () {
		string last = string.Empty;
		if (napisto[3].occupied) {
			last = napisto[3].buttonName;
		}
		else if (napisto[2].occupied) {
			last = napisto[2].buttonName;
		}
		else if (napisto[1].occupied) {
			last = napisto[1].buttonName;
		}
		last = Regex.Replace(last, "\n", " ");
		return last;
	}

	/// <summary>
	/// Empties slots 1 to 3 and restores the dash button, which plays its animation since no
	/// powerup is left. It then parks the finger far below the view.
	/// </summary>
	public void Reset () {
		for (int i = 1; i < napisto.Length; i++) {
			napisto[i].buttonName = "EMPTY";
			napisto[i].buttonText.text = string.Empty;
			napisto[i].buttonImage.sprite = emptySprite;
			napisto[i].buttonImage.color = transparent;
			napisto[i].buttonScript.enabled = false;
			napisto[i].occupied = false;
			napisto[i].buttonAnim.Rewind();
			napisto[i].buttonAnim.Pause();
		}
		RestoreDash();
		finger.transform.position = Vector3.up * -9999f;
	}

	public void AddPowerup (string pName) {
		// The dash pulse stays paused while any powerup is held; UsePowerup and RestoreDash resume
		// it.
		MuteDash();
		if (areAllSlotsOccupied()) {
			// every slot is full, the newest powerup replaces the last one
			napisto[3].buttonName = pName;
			napisto[3].buttonText.text = Regex.Replace(pName, " ", "\n");
			napisto[3].buttonImage.sprite = GeneralManager.Instance.getPowerupIcon(pName);
			napisto[3].buttonScript.enabled = true;
			napisto[3].occupied = true;
			napisto[3].buttonImage.color = powerupColor;
			StartCoroutine(colorize(3));
			napisto[3].buttonAnim.Rewind();
			napisto[3].buttonAnim.Play();
			latestSlotOccupied = 3;
			return;
		}

		for (int i = 1; i < napisto.Length; i++) {
			if (!napisto[i].occupied) {
				napisto[i].buttonName = pName;
				// Spaces become line breaks on the label only, so a two-word name shows on two
				// lines while buttonName keeps the original.
				napisto[i].buttonText.text = Regex.Replace(pName, " ", "\n");
				napisto[i].buttonImage.sprite = GeneralManager.Instance.getPowerupIcon(pName);
				napisto[i].buttonScript.enabled = true;
				napisto[i].occupied = true;
				StartCoroutine(colorize(i));
				napisto[i].buttonAnim.Play();
				latestSlotOccupied = i;
				break;
			}
		}
	}

	/// <summary>
	/// Flashes the slot cyan, magenta and white 12 times at 0.06 s per colour, about 2.16 s in all.
	/// The occupied check runs only after each full cycle; once the slot is empty, it is set back
	/// to transparent and the flashing stops.
	/// </summary>
	IEnumerator colorize (int id) {
		for (int i = 0; i < 12; i++) {
			napisto[id].buttonImage.color = Color.cyan;
			yield return new WaitForSeconds(0.06f);
			napisto[id].buttonImage.color = Color.magenta;
			yield return new WaitForSeconds(0.06f);
			napisto[id].buttonImage.color = powerupColor;
			yield return new WaitForSeconds(0.06f);
			if (!napisto[id].occupied) {
				napisto[id].buttonImage.color = transparent;
				break;
			}
		}
	}

	public void TutorializeDash () {
		// Passes 15 to StopTime; Update then keeps the finger on the dash button while
		// dashTutorial is set.
		GameManager.Instance.StopTime(15f);
		tutorialEnabled = true;
		dashTutorial = true;
		finger.transform.position = napisto[0].buttonImage.transform.position;
	}

	public void TutorializePowerups () {
		tutorialEnabled = true;
		dashTutorial = false;
		// From the next frame, Update moves the finger according to how many slots are occupied.
		finger.transform.position = napisto[latestSlotOccupied].buttonImage.transform.position;
	}

	void Start () {
		paikat = new Vector3[4];
		paikat[0] = napisto[0].buttonImage.transform.position;
		paikat[1] = napisto[1].buttonImage.transform.position;
		paikat[2] = napisto[2].buttonImage.transform.position;
		paikat[3] = napisto[3].buttonImage.transform.position;
	}

	void Update () {
		// Gamepad buttons map to the dash and to slots 1, 2 and 3, whether or not a tutorial is
		// active.
		if (JoystickControl.Instance.isConnected()) {
			if (JoystickControl.Instance.DashPressed()) {
				GameManager.Instance.Dash();
			}
			if (JoystickControl.Instance.Powerup1Pressed()) {
				UsePowerup(1);
			}
			if (JoystickControl.Instance.Powerup2Pressed()) {
				UsePowerup(2);
			}
			if (JoystickControl.Instance.Powerup3Pressed()) {
				UsePowerup(3);
			}
		}

		if (!tutorialEnabled) {
			return;
		}

		if (dashTutorial) {
			finger.transform.position = paikat[0];
			return;
		}

		int occupiedCount = numberOfSlotsOccupied();
		if (occupiedCount == 3) {
			// Real time ignores Time.timeScale, so the finger keeps hopping while game time is
			// scaled or paused.
			if (Time.realtimeSinceStartup > nextMove) {
				// With all three slots full, the finger visits 1, 2, 3, 1 and so on, moving to
				// nextSpot before advancing it.
				finger.transform.position = paikat[nextSpot];
				nextSpot++;
				if (nextSpot > 3) {
					nextSpot = 1;
				}
				nextMove = Time.realtimeSinceStartup + moveRate;
			}
		}
		else if (occupiedCount == 2) {
			if (Time.realtimeSinceStartup > nextMove) {
				// With two slots full, nextSpot is advanced first and then forced onto an occupied
				// slot. For example, with slots 1 and 3, a 1 becomes 2 and jumps to 3, and a 3
				// becomes 4 and wraps to 1.
				if (napisto[1].occupied && napisto[2].occupied) {
					nextSpot++;
					if (nextSpot > 2) {
						nextSpot = 1;
					}
				}
				else if (napisto[1].occupied && napisto[3].occupied) {
					nextSpot++;
					if (nextSpot == 2) {
						nextSpot = 3;
					}
					else if (nextSpot > 3) {
						nextSpot = 1;
					}
				}
				else if (napisto[2].occupied && napisto[3].occupied) {
					// Slots 2 and 3 alternate, with 4 wrapping back to 2.
					nextSpot++;
					if (nextSpot < 2) {
						nextSpot = 2;
					}
					else if (nextSpot > 3) {
						nextSpot = 2;
					}
				}
				finger.transform.position = paikat[nextSpot];
				nextMove = Time.realtimeSinceStartup + moveRate;
			}
		}
		else if (occupiedCount == 1) {
			if (napisto[3].occupied) {
				finger.transform.position = paikat[3];
			}
			else if (napisto[2].occupied) {
				finger.transform.position = paikat[2];
			}
			else if (napisto[1].occupied) {
				finger.transform.position = paikat[1];
			}
		}
		else {
			// No powerups are left, so the tutorial stays off until another Tutorialize call.
			RemoveFinger();
		}
	}

	/// <summary>
	/// Turns the tutorial off and parks the finger at y = -9999, far outside the view.
	/// </summary>
	void RemoveFinger () {
		tutorialEnabled = false;
		finger.transform.position = Vector3.up * -9999f;
	}

	/// <summary>
	/// Only an occupied slot is consumed and reported to GameManager, with its newlines turned into
	/// spaces. The finger is removed and the dash pulse is rechecked even when the slot was already
	/// empty.
	/// </summary>
	public void UsePowerup (int id) {
		if (napisto[id] != null && napisto[id].occupied) {
			string powerupName = Regex.Replace(napisto[id].buttonName, "\n", " ");
			GameManager.Instance.UsePowerup(powerupName);
			napisto[id].buttonName = "EMPTY";
			napisto[id].buttonText.text = string.Empty;
			napisto[id].buttonImage.sprite = emptySprite;
			napisto[id].buttonImage.color = transparent;
			napisto[id].buttonScript.enabled = false;
			napisto[id].occupied = false;
			napisto[id].buttonAnim.Rewind();
			napisto[id].buttonAnim.Pause();
		}
		if (!isAnyPowerupPicked()) {
			UnmuteDash();
		}
		RemoveFinger();
	}

	/// <summary>
	/// Fades and mutes the dash button and ends both the finger and the dash tutorial. The button
	/// itself stays enabled.
	/// </summary>
	public void UseDash () {
		MuteDash();
		napisto[0].buttonImage.color = transparent;
		RemoveFinger();
		dashTutorial = false;
	}

	/// <summary>
	/// Empties the lowest slot whose stored name equals pName exactly, without telling GameManager.
	/// If two slots share the name, only the first is cleared.
	/// </summary>
	public void UsePowerup (string pName) {
		for (int i = 1; i < napisto.Length; i++) {
			if (napisto[i].buttonName == pName) {
				napisto[i].buttonName = "EMPTY";
				napisto[i].buttonText.text = string.Empty;
				napisto[i].buttonImage.sprite = emptySprite;
				napisto[i].buttonImage.color = transparent;
				napisto[i].buttonScript.enabled = false;
				napisto[i].occupied = false;
				napisto[i].buttonAnim.Rewind();
				napisto[i].buttonAnim.Pause();
				break;
			}
		}
		if (!isAnyPowerupPicked()) {
			UnmuteDash();
		}
		RemoveFinger();
	}

	public void UnmuteDash () {
		napisto[0].buttonAnim.Play();
	}

	public void MuteDash () {
		napisto[0].buttonAnim.Rewind();
		napisto[0].buttonAnim.Pause();
	}

	/// <summary>
	/// Disables and fades the dash button; occupied stays true, so the dash slot is never counted
	/// as free.
	/// </summary>
	public void DashLoading () {
		napisto[0].buttonScript.enabled = false;
		napisto[0].buttonImage.color = transparent;
		MuteDash();
		napisto[0].occupied = true;
	}

	/// <summary>
	/// Re-enables the dash button in full white. Its animation plays only when no powerup is held,
	/// matching the MuteDash call in AddPowerup.
	/// </summary>
	public void RestoreDash () {
		napisto[0].buttonName = "DASH";
		napisto[0].buttonText.text = "DASH";
		napisto[0].buttonScript.enabled = true;
		napisto[0].buttonImage.color = Color.white;
		if (!isAnyPowerupPicked()) {
			napisto[0].buttonAnim.Play();
		}
		napisto[0].occupied = true;
	}
}
