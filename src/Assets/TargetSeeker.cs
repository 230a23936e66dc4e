/*
 * Registers objects that enter this trigger sphere with GameManager as targets, filtered by layer
 * mask; Start enlarges the sphere to at least flightHeight plus 30.
 */
using UnityEngine;

public class TargetSeeker : MonoBehaviour
{
    public LayerMask mask;

    public SphereCollider mySphere;

	void Start ()
    {
        if (mySphere == null) { mySphere = GetComponent<SphereCollider>(); }

        float wanted = GameManager.Instance.flightHeight + 30f;

        if (mySphere.radius < wanted)
        {
            mySphere.radius = wanted;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        // Turns the layer number into its mask bit; layer 8 gives 256 and passes only if that bit
        // is set in mask.
        if (((1 << other.gameObject.layer) & mask.value) != 0)
        {
            GameManager.Instance.AddTarget(other.gameObject);
        }
    }
}
