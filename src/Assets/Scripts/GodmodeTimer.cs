/*
 * Each time the object is enabled, it grants GameManager godmode for duration seconds.
 */
using UnityEngine;

public class GodmodeTimer : MonoBehaviour {

    public float duration = 2.0f;

	void OnEnable() {

        GameManager.Instance.AddGodmode(duration);
    }

}
