/*
 * Component holding only a private powerup string, set to a question mark, with no behaviour.
 */
using UnityEngine;

public class DebugGetPowerup1 : MonoBehaviour {

    string wantedPowerup = "?";

}
