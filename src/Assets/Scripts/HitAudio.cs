/*
 * Plays the hit sound effect whenever enabled, if a SoundManager instance exists.
 */
using UnityEngine;

public class HitAudio : MonoBehaviour
{

    void OnEnable()
    {
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.sfxHit();
        }
    }
}
