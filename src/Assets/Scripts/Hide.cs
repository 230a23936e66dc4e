/*
 * Each frame hides rend while the linked CurrentVisibility reports isVisible, and shows it
 * otherwise.
 */
using UnityEngine;

public class Hide : MonoBehaviour {
    public Renderer rend;
    public CurrentVisibility other;
    void Update()
    {
        if (other.isVisible)
        {
            rend.enabled = false;
        }
        else {
            rend.enabled = true; }

    }



}
