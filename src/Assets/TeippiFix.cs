/*
 * Runs once at scene start: destroys the first WallBuilder found, asks GameManager to remove
 * leftovers, then destroys its own object.
 */
using UnityEngine;

public class TeippiFix : MonoBehaviour
{
    void Start()
    {
        WallBuilder wb = FindObjectOfType<WallBuilder>();
        Destroy(wb.gameObject);

        GameManager.Instance.RemoveLeftovers();
        Destroy(gameObject);
    }
}
