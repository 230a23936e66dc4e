/*
 * Tracks whether this object's renderer is on screen through Unity's visibility callbacks. When
 * removeNotVisible is set, it counts the seconds spent off screen after the object has been seen
 * once, and deactivates the object once that count passes removeAfter. OnEnable clears the
 * counters, so a re-enabled object starts unseen with a zero count.
 */
using UnityEngine;

public class CurrentVisibility : MonoBehaviour {

    private float birthTime = 999f;

    [SerializeField]
    bool firstTimeSeen = false;
    private float secondsBeenNotVisible;

    public float removeAfter = 4f;

    public bool removeNotVisible = false;

    public bool isVisible;

    public bool doDebug = false;

    void Update()
    {
        if (!removeNotVisible)
            return;

        // Time is counted only after the first sighting, so an object that is enabled off screen
        // is never switched off before it has appeared.
        if (firstTimeSeen && !isVisible)
            secondsBeenNotVisible += Time.deltaTime;

        // Unity raises OnBecameInvisible only at the moment the object leaves view, so Update
        // calls it here to act on the timeout. With removeAfter 4, the object is disabled after
        // just over 4 seconds out of view.
        if (secondsBeenNotVisible > removeAfter)
            OnBecameInvisible();
    }

    void OnEnable()
    {
        birthTime = Time.time;
        Reset();
    }

    void OnBecameVisible()
    {
        secondsBeenNotVisible = 0f;
        isVisible = true;
        firstTimeSeen = true;
        if (doDebug) {
            Debug.Log("<color=#FFFF00FF>" + gameObject.name + " became visible</color>");
        }
    }

    void OnBecameInvisible()
    {
        isVisible = false;
        if (doDebug) {
            Debug.Log("<color=#FF00FFFF>" + gameObject.name + " became invisible</color>");
        }

        if (removeNotVisible)
        {
            if (firstTimeSeen && secondsBeenNotVisible > removeAfter)
            {
                Reset();
                this.gameObject.SetActive(false);
            }
            
        }

    }

    void Reset() {
        firstTimeSeen = false;
        secondsBeenNotVisible = 0f;
    }

}
