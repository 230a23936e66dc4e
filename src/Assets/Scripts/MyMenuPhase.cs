/*
 * Switches GeneralManager to this object's menu phase on Start and destroys any banner ad.
 */
using UnityEngine;

public class MyMenuPhase : MonoBehaviour {
	public MenuPhase myPhase;

	void Start () {
		GeneralManager.Instance.ChangeMenu (myPhase);
		if (MainosManager.Instance != null) {
			MainosManager.Instance.DestroyBanner ();
		}
	}

}
