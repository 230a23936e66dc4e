/*
 * Holds the game stopped while this object is active: enabling calls ToggleStop(true) and
 * disabling calls ToggleStop(false).
 */
using UnityEngine;

public class StoppedWhenActive : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.Instance.ToggleStop(true);
    }

    private void OnDisable()
    {
        GameManager.Instance.ToggleStop(false);
    }
}
