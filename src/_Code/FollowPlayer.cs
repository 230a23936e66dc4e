/*
 * Each frame, copies the player's position at a fixed height, rotation and velocity from the game
 * manager, each controlled by its own flag.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {

    public bool followPosition = true;
    Vector3 wantedPos = Vector3.zero;

    public float heightLayer = 74f;

    public bool followRotation;
    public bool followVelocity;
    public Rigidbody rb;

    void Update() {
        if (followPosition) {
            wantedPos = GameManager.Instance.getPlayerPos();
            // The height is replaced by heightLayer, so the object stays on its own horizontal
            // plane, at 74 by default.
            wantedPos.y = heightLayer;
            transform.position = wantedPos;
        }

        if (followRotation) {
            transform.rotation = GameManager.Instance.getPlayerTransform().rotation;
        }

        // rb must be assigned whenever followVelocity is on.
        if (followVelocity) {
            rb.velocity = GameManager.Instance.getPlayerVelocity();
        }
    }
}
