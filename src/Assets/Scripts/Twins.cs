/*
 * Turns one enemy into a linked pair. Start clones this object dist units to the left and splits
 * the hit points between the two. It strips this script and the LineRenderer from the clone, so
 * only the original drives both. Each frame one twin orbits the other (the rear one). The pair
 * swaps roles when lined up with the player, a straight or jittering line joins them, hit points
 * drift toward equal, and either's death kills the other.
 */
using UnityEngine;

public class Twins : MonoBehaviour
{
	public Transform target, t1, t2;
	private bool t1Rear;
	
	public bool electric;
	private LineRenderer line;
	private Vector3 pointDir, dir;
	
	public AnimRotator myAnim;
	private AnimRotator twinAnim;
	
	public NPCGun myGun;
	private NPCGun twinGun;
	
	public Hitpoints myHp;
	private Hitpoints twinHp;
	
	public int speed = 180;
	private int initSpeed = 180;
	public int dist = 40;
	
	private float updateLightningAt;
	private bool guns = true;
	private Vector3[] randomPos;
	private int posIndex;
	private float freq = 0.05f; //effect freq
	private int count = 13; //pieces
	private int randomPosCount = 9; // random positions
	private float maxAmplitude = 15; //effect max magnitude
	
	private Quaternion targetRotation;
		
	
	void Start()
	{
		// Vaihto derives its ±10 speed changes from this captured value, so repeated swaps do not
		// compound.
		initSpeed = speed;
		line = GetComponent<LineRenderer>();
		
		// The clone carries a copy of this component; it is destroyed below so the clone does not
		// run the pairing logic itself.
		GameObject twinX = Instantiate( gameObject, transform.position - transform.right * dist, Quaternion.identity );
		twinX.name = "cloned_twin";
		
		if( myAnim )
			twinAnim = twinX.GetComponent<Twins>().myAnim;
		
		if( myGun )
			twinGun = twinX.GetComponent<Twins>().myGun;
		else
			guns = false;
		
		if( myHp )
		{
			twinHp = twinX.GetComponent<Twins>().myHp;
			// Integer halving drops odd points: 7 hp gives each twin 3.
			int hp = myHp.hp / 2;
			myHp.SetHP( hp );
			twinHp.SetHP( hp );
		}
		
		Destroy( twinX.GetComponent<Twins>() ); //clone don't need this
		Destroy( twinX.GetComponent<LineRenderer>() );
		
		t1 = transform;
		t2 = twinX.transform;
		
		// t1Rear starts false, so t1 orbits t2. The original plays its animation and gets
		// Varmistin(true) while the clone is paused.
		myAnim.Play();
		twinAnim.Pause();
		
		if( guns )
		{	
			myGun.Varmistin( true );
			twinGun.Varmistin( true );
		}
		
		if( GameManager.Instance )
			target = GameManager.Instance.getPlayerTransform();
		
		if( electric )
		{
			line.SetVertexCount( count );
			CreateRandomPositions();
		}
		else
			line.SetVertexCount( 2 );
	}
	
	/// <summary>
	/// Moves one point per frame from the healthier twin to the weaker while both are above 1. For
	/// example, 10 and 6 become 9 and 7. With an odd total the pair ends up trading one point back
	/// and forth every frame.
	/// </summary>
	private void LifeLink()
	{
		//higher is the better
		if( twinHp.hp > myHp.hp && twinHp.hp > 1 && myHp.hp > 1 )
		{
			myHp.hp++; 
			twinHp.hp--;
		}
		//higher is the better
		else if( myHp.hp > twinHp.hp && twinHp.hp > 1 && myHp.hp > 1 )
		{
			twinHp.hp++;
			myHp.hp--;
		}
	}
	
	/// <summary>
	/// When this twin goes away, the other one goes too: through its Hitpoints if linked, otherwise
	/// by destroying the clone object.
	/// </summary>
	void OnDisable()
	{
		//kill the other when disabled
		if( twinHp != null )
		{
			twinHp.Kill();	
		}
		else if( t2 != null )
		{
			Destroy( t2.gameObject );
		}
	}
	
	void Update()
	{
		if( t1Rear )
			t2.RotateAround( t1.position, Vector3.up , speed * Time.deltaTime );
		else
			t1.RotateAround( t2.position, Vector3.up , speed * Time.deltaTime );
		
		//switch logic
		pointDir = t2.position - t1.position;
		if( t1Rear )
			dir = target.position - t1.position;
		else
			dir = target.position - t2.position;
		
		// This is the angle between the twin axis and the pivot-to-player direction. Under 5 or
		// over 175 degrees, the twins and the player are nearly collinear. Roles swap only if the
		// orbiting twin is then the one nearer the player.
		float angle = Vector3.Angle( pointDir, dir );
		
		//when direction and point directions are near same or near opposite - switch logic
		if( t1Rear )
		{
			if( angle > 175 || angle < 5 )
			{
				if( t2Dist() < t1Dist() )
					Vaihto();
			}
		}	
		else
		{
			if( angle > 175 || angle < 5 )
			{
				if( t1Dist() < t2Dist() )	
					Vaihto();
			}
		}
			
		
		//LINE or nuance
		if( electric )
			Electro();
		else
		{
			line.SetPosition( 0, t1.position );
			line.SetPosition( 1, t2.position );
		}
		
		LookAt();
		LifeLink();
		if( twinHp.isDead() )
			myHp.Kill();
	}
	
	
	
	/// <summary>
	/// Builds 9 offsets within radius 15 and flattens them to the horizontal plane, for the
	/// lightning jitter.
	/// </summary>
	private void CreateRandomPositions()
	{
		randomPos = new Vector3[ randomPosCount ];
		for( int i = 0; i < randomPosCount; i++ )
		{
			randomPos[ i ] = Random.insideUnitSphere * maxAmplitude;
			randomPos[ i ].y = 0;
		}
	}
	
	
	private void Electro()
	{
		if( Time.timeScale <= 0 )
			return;
		
		Vector3 diff = t2.position - t1.position;
		line.SetPosition( 0, t1.position ); //safety
		
		// Fills the 11 interior vertices at i/12 steps between the twins, each pushed by the next
		// offset. Because there are 9 offsets, posIndex carries over between frames and the
		// pattern shifts every frame.
		for( int i = 1; i < count - 1; i++ ) //skip first and last
		{
			line.SetPosition( i, ( t1.position + diff * i / ( count - 1 ) ) + randomPos[ posIndex ] );
			
			posIndex++;
			if( posIndex >= randomPosCount )
				posIndex = 0;
		}
		line.SetPosition( count - 1, t2.position ); //safety
		
		// Every 0.05 s the offsets are reshuffled, so the bolt changes shape.
		if( ( Time.time > updateLightningAt ) )
		{
			randomPos = MyUtils.shuffledVectors( randomPos );
			updateLightningAt = Time.time + freq;
		}
	}
	
	private void LookAt()
	{
		if( t1Rear )
		{
			targetRotation = Quaternion.LookRotation( GameManager.Instance.getPlayerPos() - t1.position );
			// Clearing x and z keeps only the turn about the vertical axis, so the pivot twin
			// faces the player without tilting.
			targetRotation.x = targetRotation.z = 0;
			t1.rotation = targetRotation;
		}
		else //t2 rear
		{
			targetRotation = Quaternion.LookRotation( GameManager.Instance.getPlayerPos() - t2.position );
			targetRotation.x = targetRotation.z  = 0;
			t2.rotation = targetRotation;
		}
	}
	
	
	/// <summary>
	/// Flips which twin is the pivot and moves animation and Varmistin to the other twin. The speed
	/// becomes initSpeed+10 with 20% chance, initSpeed-10 with 15%, otherwise initSpeed; for
	/// example, rnd 0.3 gives 170. It is then negated with 50% chance to reverse the orbit.
	/// </summary>
	private void Vaihto()
	{
		t1Rear = !t1Rear;
		float rnd = Random.value;
		
		//minor speed change
		if( rnd < 0.2f )
			speed = initSpeed + 10;
		else if( rnd < 0.35f )
			speed = initSpeed - 10;
		else
			speed = initSpeed;
		
		
		if( t1Rear )
		{
			myAnim.Pause();
			twinAnim.Play();
			
			if( guns )
			{
				myGun.Varmistin( false );
				twinGun.Varmistin( true );
			}
		}
		else
		{
			myAnim.Play();
			twinAnim.Pause();
			
			if( guns )
			{
				myGun.Varmistin( true );
				twinGun.Varmistin( false );
			}
		}
		
		//maybe revert rotation direction
		if( Random.value < 0.5f )
			speed *= -1;
	}
	
	/// <summary>
	/// Squared distances are enough here, because they are only compared with each other.
	/// </summary>
	private float t1Dist()
	{
		return ( target.position - t1.position ).sqrMagnitude;
	}
	
	private float t2Dist()
	{
		return ( target.position - t2.position ).sqrMagnitude;
	}
}
