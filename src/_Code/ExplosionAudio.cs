/*
 * Plays the explosion sound each time the object is enabled, if a sound manager exists.
 */
using UnityEngine;

public class ExplosionAudio : MonoBehaviour {

    void OnEnable()
    {
        if (SoundManager.Instance != null)
            SoundManager.Instance.sfxExplosion();
    }
}
