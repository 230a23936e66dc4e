using UnityEngine;

// - each time new instance is spawned it creates a square wall of 15 cubes each rotated 90 degs clockwise after 15 pieces - essentially a circle is drawed
// - after the first piece direct line cast down to check under no other than "stage" layer
public class WallBuilder : MonoBehaviour
{
	public float freq = 0.2f;
	public GameObject wallPiece;
	private int steps;
	private GameObject maker; //empty gameobject
	private float dist = 300; // distance to center where make() creates new piece based on the size and count
	private int layerMask = 1 << 9;
	private float size = 30; //size from scale
	private int count = 15; //should be 15 on these walls
	private string myName = "wallPiece";
	
	void OnEnable()
	{
		size = wallPiece.transform.localScale.x;
		// Half a side of the square, e.g. scale 30 × 15 / 2 = 225, putting the corners at ±dist
		// around this object.
		dist = size * count / 2;
		if( PoolManager.Instance != null )
			PoolManager.Instance.AddPoolable( myName, wallPiece, 40 );
	}
	
	void OnDisable()
	{
		if( PoolManager.Instance != null )
			PoolManager.Instance.RemovePoolable( myName );
		
		CancelInvoke();
	}
	
	void Start()
	{
		maker = new GameObject( "wallHelper" );
		// Starts at the (+dist, +dist) corner facing -X, so a full side of steps ends at the next
		// corner.
		maker.transform.position = transform.position + Vector3.right * dist + Vector3.forward * dist;
		maker.transform.rotation = Quaternion.LookRotation( -Vector3.right );
		maker.transform.parent = transform;
		
		InvokeRepeating( "Create", freq, freq );
	}
	
	private void Create()
	{
		if( GameManager.Instance.isGameOver() )
			return;
		if( GameManager.Instance.isGameStarted() == false )
			return;
		// Skips the tick when the pool has no free piece.
		if( PoolManager.Instance.isPrefabAvailable( myName ) == false )
			return;
		
		if( PoolManager.Instance != null )
			PoolManager.Instance.RespawnPrefab( myName, maker.transform.position, maker.transform.rotation );
		
		// Spawns one piece per tick, then walks up to count steps and stops at the first spot
		// without layer 9 ground beneath.
		for( int i = 0; i < count; i++ )
		{	
			Step();
	
			//limiter
			RaycastHit hitDown;
			// The ray starts 100 units above the maker and reaches 10 below it.
			if( Physics.Raycast( maker.transform.position + Vector3.up * 100, -Vector3.up, out hitDown, 110, layerMask ) == false ) //do sweep
				break;
		}
	}
	
	private void Step()
	{
		maker.transform.Translate( maker.transform.forward * size, Space.World );
		steps++;
		
		if( steps >= count )
		{	
			steps = 0;
			// Left turn seen from above, taking the walk around the square's next corner.
			maker.transform.Rotate( Vector3.up * -90 );
		}
	}
}
