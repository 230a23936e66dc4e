/*
 * Turns the player around its up axis whenever Steer is called and banks the mesh toward the turn.
 * In frames without a Steer call, the bank eases back to level at twice the tilt speed. LateUpdate
 * clears inputFed, so Steer must be called every frame to keep the bank.
 */
using UnityEngine;

public class PlayerSteer : MonoBehaviour
{
    Transform myTransform;
    public Transform mesh;
    bool inputFed;
    float steerInput;
    public float tiltAngle = 15;
    float tiltSpeed = 3;
    void Start()
    {
        myTransform = GetComponent<Transform>();
    }
    void Update()
    {
        if (!inputFed) mesh.localRotation = Quaternion.Slerp(mesh.localRotation, Quaternion.identity, Time.deltaTime * tiltSpeed * 2);
    }
    void LateUpdate()
    {
        inputFed = false;
    }
    public void Steer(float rotDir, float rotSpeed)
    {
        inputFed = true;
        myTransform.Rotate(rotDir * Vector3.up * Time.deltaTime * rotSpeed);
        Tilting(rotDir);
    }
    void Tilting(float rotDir)
    {
        // Example: rotDir 1 with tiltAngle 15 leans the mesh toward -15 degrees around z; rotDir
        // -1 leans it toward +15.
        float newRot = -rotDir * tiltAngle;
        Quaternion eul = Quaternion.Euler(0, 0, newRot);
        mesh.localRotation = Quaternion.Slerp(mesh.localRotation, eul, Time.deltaTime * tiltSpeed);

    }
}
