/*
 * Slerps toward the player each frame while aiming. The crosshair is placed where the forward ray
 * meets the horizontal plane at flight height. Every 3.1 s Pause flips aiming and passes the new
 * value to the gun's Varmistin, so tracking phases alternate with frozen ones. OnDisable cancels
 * the repeating toggle and hides the crosshair.
 */
using UnityEngine;

/// <summary>
/// this script rotation SLERPS towards the player, it encapsulated NPCGun
/// </summary>
public class Turret : MonoBehaviour
{
	public NPCGun myGun;
	private Quaternion targetRotation;
	private Plane m_Plane;
	private float freq = 3.1f;
	public GameObject crosshairPrefab;
	private Transform crosshair;
	private int rotSpeed = 5;
	private bool aiming = true;
	
	
	void Start ()
	{	
		m_Plane = new Plane( Vector3.up, Vector3.up * GameManager.Instance.flightHeight);
		crosshair = Instantiate( crosshairPrefab ).transform;
		myGun.UseYAxis( true );
		myGun.Varmistin( true );
		InvokeRepeating( "Pause", freq, freq );
	}
	
	void Update ()
	{
		if( aiming )
			Aim();
	}
	
	private void Aim()
	{
		targetRotation = Quaternion.LookRotation( GameManager.Instance.getPlayerPos() - transform.position );
		transform.rotation = Quaternion.Slerp( transform.rotation, targetRotation, Time.deltaTime * rotSpeed );
		CheckPlane();
	}
	
	private void Pause()
	{
		aiming = !aiming;
		myGun.Varmistin( aiming );
	}
	
	private void CheckPlane()
	{	
		Ray enemyAimRay = new Ray( transform.position, transform.forward );
		float distAlongRay = 0;
		// Raycast fails when the ray points away from or parallel to the plane; in that case the
		// crosshair stays where it was last placed.
		if( m_Plane.Raycast( enemyAimRay, out distAlongRay ) ) 
		{
			Vector3 point = enemyAimRay.GetPoint( distAlongRay ); 
			crosshair.position = point;
		}
	}
	
	void OnEnable()
	{
		if( crosshair != null )
			crosshair.gameObject.SetActive( true );
	}
	
	void OnDisable()
	{
		CancelInvoke();
		if( crosshair != null )
			crosshair.gameObject.SetActive( false );
	}
}
