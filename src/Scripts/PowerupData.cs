/*
 * Tracks one timed power-up through an absolute end time. Activate sets that end time and the
 * active flag. isActive recomputes the flag from the clock on each call, so expiry needs no update
 * loop. Calling Activate again restarts the duration from now instead of adding to the time left.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PowerupData
{
    public string myName = "?";
    public float duration;
    public float activationEnds;
    public bool autoActivation = false;
    public bool active;

    public PowerupData(string nam, float dur)
    {
        this.myName = nam;
        this.duration = dur;
        this.active = false;
    }

    public void Picked()
    {
        if (this.autoActivation == true)
        {
            Activate();
        }
    }

    public void Activate()
    {
        // A zero or negative duration makes Activate do nothing.
        if (this.duration > 0f)
        {
            this.activationEnds = Time.time + this.duration;
            if (this.active == false)
            {
                this.active = true;
            }
        }
    }

    public void Deactivate()
    {
        this.activationEnds = 0f;
        this.active = false;
    }

    public bool isActive()
    {
        this.active = Time.time < this.activationEnds;
        return this.active;
    }
}
