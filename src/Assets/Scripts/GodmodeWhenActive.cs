/*
 * Turns GameManager godmode on while this object is enabled and off again when it is disabled.
 */
using UnityEngine;

public class GodmodeWhenActive : MonoBehaviour
{

    void OnEnable()
    {
        GameManager.Instance.ToggleGodmode(true);
    }

    void OnDisable()
    {
        GameManager.Instance.ToggleGodmode(false);
    }
}
