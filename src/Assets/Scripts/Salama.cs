/*
 * Draws a jittering lightning bolt from point a to target b with a LineRenderer, and can damage
 * whatever lies along it. OnEnable picks the start point and builds a pool of random offsets.
 * Strike sets the target and how long the bolt lasts. Update redraws the bolt each frame until
 * that time passes and hides the line otherwise. Each redraw steps through the offset pool and
 * reshuffles it every freq seconds.
 */
using UnityEngine;

public class Salama : MonoBehaviour {
	
	public LineRenderer lineRenderer;
	float updateLightningAt;
	/// <summary>
	/// Number of vertices in the line: the two end points plus count-2 displaced middle points.
	/// </summary>
	int count = 9;
	public float maxAmplitude = 3.5f;
	float freq = 0.05f;
	Vector3[] randomPos;
	int randomPosCount = 9;
	public Transform a;
	public Transform b;
	int posIndex;
	float endsAt;
	public bool alwaysFromPlayer;
	public bool doDamage;
	public LayerMask damageMask;

	// Use this for initialization
	void OnEnable () {

		if(alwaysFromPlayer){
			a = GameManager.Instance.getPlayerTransform();
		}else{
			a = transform;
		}

		if(lineRenderer == null){
			Debug.Log("lineRenderer missing");
			Destroy(this);
			return;
		}
		CreateRandomPositions();
		if(b != null)
			UpdateLine();

	}

	void CreateRandomPositions(){
		randomPos = new Vector3[randomPosCount];
		for(int i = 0; i < randomPosCount; i++){
			randomPos[i] = Random.insideUnitSphere*maxAmplitude;
		}
	}

	public void Strike(Transform tgt, float duration){
		b = tgt;
		endsAt = Time.time + duration;
	}

	void UpdateLine(){
		// While the game is paused the redraw is skipped, so the last drawn line stays on screen.
		if(Time.timeScale <= 0)
			return;

		lineRenderer.SetVertexCount(count);

		Vector3 direction = b.position - a.position;

		lineRenderer.SetPosition(0, a.position);

		for (int i = 1; i < count-1; i++){

			// Middle points are spread evenly from a to b. For example, with count 9 point 3 lies
			// 3/9 of the way along before it gets the next offset, and posIndex wraps around the
			// pool.
			lineRenderer.SetPosition(i, (a.position + direction * i/count) + randomPos[posIndex]);
			posIndex++;
			if(posIndex >= randomPosCount)
				posIndex = 0;

		}

		lineRenderer.SetPosition(count-1, b.position);


		if(Time.time > updateLightningAt){
			randomPos = MyUtils.shuffledVectors(randomPos);
			updateLightningAt = Time.time + freq;
		}

		lineRenderer.enabled = true;
		if(doDamage)
			SphereCast();
	}

	// Update is called once per frame
	void Update () {

		if(endsAt > Time.time && b != null){
			UpdateLine();
		}else{
			lineRenderer.enabled = false;
		}

	}

	void SphereCast(){
		RaycastHit hit;
		Vector3 direction = b.position - a.position;
		float distance = direction.magnitude;

		// Sweeps a sphere of radius 2 from a toward b over their full distance, so only the first
		// collider hit in damageMask is affected.
		if(Physics.SphereCast(a.position, 2, direction, out hit, distance, damageMask)){
			Transform t = hit.collider.transform;

			// Only root objects react, so hits on child colliders are ignored. Objects on layer 11
			// are swapped for a pooled flash, and objects on layer 9 take one damage with a 15%
			// chance per frame.
			if(t.root == t){
				if(t.gameObject.layer == 11){
					PoolManager.Instance.RespawnPrefab("flash", t.position);
					t.gameObject.SetActive(false);
				}else if(t.gameObject.layer == 9 && Random.value < .15f ){
					Hitpoints hp = t.gameObject.GetComponent<Hitpoints>();
					if(hp != null)
						hp.GotHit(1, "Lightning");
				}

			}

		}
	}

}
