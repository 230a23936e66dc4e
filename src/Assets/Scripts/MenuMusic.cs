/*
 * Starts menu music through SoundManager on Start, if a SoundManager exists.
 */
using UnityEngine;



public class MenuMusic : MonoBehaviour {


	void Start(){
	if (SoundManager.Instance != null) {
			SoundManager.Instance.PlayMenuMusic();
		}
	}

}
