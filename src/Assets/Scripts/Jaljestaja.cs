/*
 * Only stores a marker GameObject reference set in the inspector; there is no behaviour here.
 */
using UnityEngine;

public class Jaljestaja : MonoBehaviour {

	public GameObject marker;

}
