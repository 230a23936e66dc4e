/*
 * Each clone copies the whole object, including this component. Clones are placed dist units to
 * either side along the local right axis and scaled to splitSize times the scale captured by
 * Setup.
 */
using System;
using UnityEngine;

// Splits this object into two smaller clones at random angles when the M key is pressed.
public class SplitCloner : MonoBehaviour
{
    private Vector3 initScale;

    private float dist = 10f;

    private float splitSize = 0.75f;

    private void Start()
    {
        Setup();
    }

    public void Setup()
    {
        initScale = transform.localScale;

        // Offset grows with size; a scale of 4 puts the clones 3 units to either side.
        dist = initScale.x * splitSize;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.M))
        {
            Split();
        }
    }

    private void Split()
    {
        GameObject go = Instantiate(gameObject, transform.position + transform.right * dist, UnityEngine.Random.rotation);
        GameObject go2 = Instantiate(gameObject, transform.position - transform.right * dist, UnityEngine.Random.rotation);
        go.transform.localScale = initScale * splitSize;
        go2.transform.localScale = initScale * splitSize;
        // Re-reading the clone's reduced scale makes each further split shrink again, for example
        // 1 → 0.75 → 0.5625.
        go.GetComponent<SplitCloner>().Setup();
        go2.GetComponent<SplitCloner>().Setup();
        gameObject.SetActive(false);
    }
}
