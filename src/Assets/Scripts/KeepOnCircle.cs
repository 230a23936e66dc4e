/*
 * Each frame places the object on the current border circle around GameManager's moving origin at
 * a fixed angle; with auto set, the angle is taken from GameManager once in Start.
 */
using UnityEngine;

public class KeepOnCircle : MonoBehaviour
{
    private Vector3 origo;
    private float radius = 100;
    private Vector3 rotateVector;
    private Vector3 checkedPos;
    private Quaternion rotation;
    public float angle;
    public bool auto;


    void Start()
    {
        if (auto)
        { 
            angle = GameManager.Instance.getCircleAngle();
        }

        Relocate();
    }

    void Update()
    {
        Relocate();
    }

    private void Relocate()
    {
        // Origin and radius are read again every frame, so the object follows a moving and
        // resizing border.
        origo = GameManager.Instance.getMovingOrigo();
        radius = GameManager.Instance.getCurrentBorderRadius();

        rotation = Quaternion.Euler(0, angle, 0);
        rotateVector = rotation * Vector3.forward;
        // Angle 0 points along world forward; e.g. angle 90 and radius 100 give origo + (100, 0,
        // 0).
        checkedPos = origo + rotateVector * radius;


        transform.position = checkedPos;

    }
}
