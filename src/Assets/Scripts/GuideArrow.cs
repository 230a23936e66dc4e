/*
 * Each frame moves this object onto followPosition and turns it to face LookAtPosition.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour {

    public Transform followPosition;
    public Transform LookAtPosition;

    void Update()
    {
        transform.position = followPosition.position;
        transform.LookAt(LookAtPosition);

    }

}
