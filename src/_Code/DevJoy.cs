/*
 * Keyboard test control. The movement axes move and turn the player, and the I, J, K and L keys
 * aim the gun, which is placed on the player each frame. Both inputs are turned 45 degrees about
 * the vertical axis before use. Update returns early when no input passes the threshold, so the
 * transforms are left alone while idle.
 */
using UnityEngine;

public class DevJoy : MonoBehaviour {
    public Transform player;
    public Transform gun;
    private Vector3 playerDir, gunDir;
    Vector2 gunInput;

    float treshold = 0.15f;

    float speed = 80f;
    float gunspeed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (!anyKeyPressed())
            return;
        
        playerDir = Vector3.forward * Input.GetAxis("Vertical") + Vector3.right* Input.GetAxis("Horizontal");
        playerDir*=speed;
        // Holding up gives (0,0,80), which becomes about (56.6,0,56.6) after the 45-degree turn.
        playerDir = Quaternion.Euler(0,45,0)*playerDir;

        Quaternion rotaatio = playerDir == Vector3.zero ? player.rotation : Quaternion.LookRotation(playerDir, Vector3.up);
        // Lerp clamps its factor at 1, and deltaTime times 80 reaches 1 at frame times of 12.5 ms
        // or more, so the turn is usually instant.
        player.rotation = Quaternion.Lerp(player.rotation, rotaatio, Time.deltaTime*speed);


        player.Translate(playerDir*Time.deltaTime,Space.World);

        // Each gun axis eases toward -1, 1 or 0 at a rate of 10 per second, so the aim swings
        // smoothly instead of snapping.
        if (Input.GetKey(KeyCode.I))
            gunInput.y = Mathf.Lerp(gunInput.y,1f,Time.deltaTime *10f);
        else if (Input.GetKey(KeyCode.K))
            gunInput.y = Mathf.Lerp(gunInput.y,-1f,Time.deltaTime *10f);
        else
            gunInput.y = Mathf.Lerp(gunInput.y,0f,Time.deltaTime *10f);

        if (Input.GetKey(KeyCode.J))
            gunInput.x = Mathf.Lerp(gunInput.x,-1f,Time.deltaTime *10f);
        else if (Input.GetKey(KeyCode.L))
            gunInput.x = Mathf.Lerp(gunInput.x,1f,Time.deltaTime *10f);
        else 
            gunInput.x = Mathf.Lerp(gunInput.x,0f,Time.deltaTime *10f);

        gunDir = Vector3.forward * gunInput.y + Vector3.right * gunInput.x;
        gunDir = Quaternion.Euler(0,45,0)*gunDir;
        Quaternion aseenLooki = Quaternion.LookRotation(gunDir, Vector3.up);
        gun.rotation = aseenLooki;
        gun.position = player.position;        
	}

    bool anyKeyPressed() {
        if ((Mathf.Abs(Input.GetAxis("Vertical")) > treshold || Mathf.Abs(Input.GetAxis("Horizontal")) > treshold || 
            Input.GetKey(KeyCode.I) || Input.GetKey(KeyCode.K) || Input.GetKey(KeyCode.L) || Input.GetKey(KeyCode.J)  )) {
            return true;
        }

        return false;
    }


}
