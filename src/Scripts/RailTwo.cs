using UnityEngine;

public class RailTwo : MonoBehaviour {

    private float birthTime;
    private Vector3 origo;
    private Vector3 rotateVector;
    private Vector3 checkedPos;
    private Quaternion rotation;
    private float angle;
    public int lapSpeed = 20;
    private float radius = 100f;
    private bool tiedToGM = true;
	
	// Use this for initialization
	void Start () {
        this.birthTime = Time.time;
        this.Relocate();
	}
	
	// Update is called once per frame
	void Update () {
        this.Relocate();
	}

    void Relocate()
    {
        this.origo = GameManager.Instance.getMovingOrigo(); // For completing the order of method calls.

        this.radius = GameManager.Instance.getCurrentBorderRadius();

        // A tied rail is scaled by GameManager.roundAboutSpeed. An untied rail uses lapSpeed
        // alone, so its sign sets the direction.
        if (this.tiedToGM == true)
        {
            this.angle += Time.deltaTime * this.lapSpeed * GameManager.Instance.roundAboutSpeed; // Calculate the current angle.
        }
        else
        {
            this.angle += Time.deltaTime * this.lapSpeed; // Calculate the current angle.
        }
        // The angle is in degrees. Origo and radius are re-read every frame, so border changes
        // apply immediately.
        this.rotation = Quaternion.Euler(0f, this.angle, 0f); // Apply the angle.
        this.rotateVector = this.rotation * Vector3.forward;
        this.checkedPos = this.origo + this.rotateVector * this.radius;
        this.transform.position = this.checkedPos;
    }

    public void TieToGM(bool status)
    {
        this.tiedToGM = status;
    }
}
