/*
 * Silences its audio source if it is created after the game is over.
 */
using UnityEngine;

public class MuteGameOver : MonoBehaviour {
	public AudioSource myAudio;

	void Awake(){
		if (GameManager.Instance.isGameOver ()) {
			myAudio.volume = 0;
		}
	}
}
