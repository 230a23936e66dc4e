/*
 * Keeps the chosen helicopter type and, in Start, copies that type's speed, acceleration, rotation
 * speeds, firing range and dash damage from the HeliSettings tables into GameManager. The
 * gun-related calls are passed straight to PlayerGun.
 */
using UnityEngine;

public class PlayerSettings : MonoBehaviour
{
    public PlayerGun myGun;
    public HeliType heliType;
    [Space(10)]
    [TextArea]
    public string ohje;
    public void ToggleAutoTarget(bool status) { myGun.ToggleAutoTarget(status); }
    public void ChargedShot() { myGun.ChargedShot(); }
    void Start()
    {
        // heliType's enum value is used as an index into every HeliSettings array, so each array
        // needs one entry per type.
        GameManager.Instance.SetPlayerSpeed(HeliSettings.speed[(int)heliType], HeliSettings.acceleration[(int)heliType]);
        GameManager.Instance.SetPlayerRotSpeed(HeliSettings.rotationSpeed[(int)heliType]);
        GameManager.Instance.SetPlayerRotSpeedJoystick(HeliSettings.rotationSpeedJoystick[(int)heliType]);
        GameManager.Instance.SetPlayerFiringRange(HeliSettings.firingRange[(int)heliType]);
        GameManager.Instance.SetPlayerDashDamage(HeliSettings.dashDamage[(int)heliType]);
    }
    
}
