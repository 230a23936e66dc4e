/*
 * Holds only a layer mask set in the inspector and has no behaviour.
 */
using UnityEngine;

public class EnemySeeker : MonoBehaviour {

    public LayerMask mask;

}
