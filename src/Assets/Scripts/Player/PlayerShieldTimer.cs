/*
 * Gives the player timed invulnerability. Shield turns the blinker on and the collider off, and
 * Update turns both back once Time.time passes the end time. Calling Shield again while it is on
 * replaces the end time.
 */
using UnityEngine;

public class PlayerShieldTimer : MonoBehaviour
{
    public BoxCollider colli;
    public Blinky blinker;
    float shieldEndsAt;
    bool shieldOn;
    public void Shield(float duration)
    {
        shieldEndsAt = Time.time + duration;
        Invulnerability(true);
    }
    void Invulnerability(bool status)
    {
        blinker.enabled = status;
        colli.enabled = !status;
        shieldOn = status;
    }
    void Update()
    {
        if (shieldOn && Time.time>shieldEndsAt) Invulnerability(false);
    }
}
