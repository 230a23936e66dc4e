/*
 * Keeps this object in GameManager's secondary targets exactly while it is enabled.
 */
using UnityEngine;

public class OtherTarget : MonoBehaviour
{
    private void OnEnable()
    {
        GameManager.Instance.AddSecondaryTarget(this.gameObject);
    }

    private void OnDisable()
    {
        GameManager.Instance.RemoveSecondaryTarget(this.gameObject);
    }
}
