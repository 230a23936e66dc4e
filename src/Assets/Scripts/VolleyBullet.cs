/*
 * Runs a short-lived enemy root. OnEnable schedules Destroy after lifespan seconds; a negative
 * lifespan means no timer. Trigger contacts detonate it. Destroy spawns debris, removes myRoot
 * from both GameManager target lists and deactivates myRoot for reuse. OnDisable cancels any
 * pending timer.
 */
using UnityEngine;

public class VolleyBullet : MonoBehaviour
{
	public float lifespan = 2;
	public bool doDebris = true;
	public GameObject debris;
	public bool useDefaultDebris;
	public int damage = 1;
	public LayerMask mask;
	private bool didHit;
	public GameObject myRoot;
	private Hitpoints hp;
	
	
	void OnEnable()
	{
		if( hp == null )
			hp = myRoot.GetComponent<Hitpoints>();
		
		didHit = false;
		
		if( lifespan >= 0 )
		{
			Invoke( "Destroy", lifespan );
		}
	}
	
	public void SelfDestruction()
	{
		if( didHit == true )
			return;
		
		didHit = true;
		Destroy();
	}
	
	private void Destroy()
	{
		if( doDebris  )
		{
			if( useDefaultDebris == true )
				PoolManager.Instance.RespawnPrefab( "explosion", transform.position );
			else
				Instantiate( debris, transform.position, Quaternion.identity );
		}
		
		if( GameManager.Instance != null )
		{	
			GameManager.Instance.RemoveTarget( myRoot );
			GameManager.Instance.RemoveEnemyTarget( myRoot );
		}
		
		myRoot.SetActive( false );
	}
	
	void OnDisable()
	{
		CancelInvoke();
	}
	
	void OnTriggerEnter( Collider other )
	{
		//guard
		if( hp.isHurt() == false )
			return;
		
		// Contact with layer 13 detonates without dealing damage.
		if( other.gameObject.layer == 13 )
			Destroy();
		
		else if( ( 1 << other.gameObject.layer & mask.value ) != 0 )
		{
			// Layer 0 in mask still detonates the bullet but damages nothing.
			if( other.gameObject.layer != 0 )
			{
				if( other.gameObject.GetComponent<Hitpoints>() )
					other.gameObject.GetComponent<Hitpoints>().GotHit( damage, "VolleyBullet" );
			}
			
			didHit = true;
			Destroy();
		}
	}
}
