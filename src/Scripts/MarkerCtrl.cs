using UnityEngine;

public class MarkerCtrl : MonoBehaviour {

	public LineRenderer myLine;
	private Vector3 targetPos;
	private Transform target;
	private float strikingEndsAt;
	private Vector3[] randomPos;
	private float updateLightningAt;
	private float waveAmplitude = 1f;
	private float waveSpeed =14f;
	private int count = 5;
	private int maxAmplitude = 6;
	private float freq = 0.03f;
	void Start(){
		myLine.SetVertexCount(count);
		myLine.enabled = false;
		Randomize();
	}



	void Update(){
		// strikingEndsAt starts at 0, so Update exits here until Strike sets target, and target is
		// only read after that.
		if (Time.time > strikingEndsAt) {
			myLine.enabled = false;
			return;
		}
		if (Time.time > updateLightningAt) {
			LightningMovement();

		}

	}

	void Strike(Transform tgt, float duration){
		target = tgt;
		targetPos = target.position;
	
		myLine.enabled = true;
		strikingEndsAt = Time.time + duration;
	}

	public void Stop(){
		myLine.enabled = false;
		strikingEndsAt = 0f;
	}


	void OnTriggerEnter(Collider other){
		// Only objects on layer 8 start a strike, lasting 0.7 s.
		if (other.gameObject.layer == 8){
			Strike(other.transform, 0.7f);
		}
	}
	void OnTriggerExit(Collider other){
		if (other.gameObject.layer == 8){
			// Leaving the trigger ends the strike on the next Update.
			strikingEndsAt = 0f;
		}
	}
	void Randomize ()
	{
		// Create random offsets for the bolt's points
		CreateRandomPositions ();
		if (myLine != null) {
			myLine.SetVertexCount (count);
		}
	}



	void CreateRandomPositions ()
	{
		
		randomPos = new Vector3 [4];
		randomPos[0] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
		randomPos[1] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
		randomPos[2] = UnityEngine.Random.insideUnitSphere * maxAmplitude;
		randomPos[3] = UnityEngine.Random.insideUnitSphere * maxAmplitude;

			
		
	}




	void LightningMovement ()
	{
		myLine.enabled = true;
		int index = 0;
		// Reshuffle on each refresh so the bolt's bends move.
		randomPos = MyUtils.shuffledVectors (randomPos);
		Vector3 start = transform.position;
		Vector3 dist = target.position - start;

		myLine.SetPosition(0, start); // Set the first position in the LineRenderer to the bolt's intital position.

		// Point 0 is this object and point count - 1 is the target; only the points between get
		// offsets.
		for (int i = 1; i < count; i++) { // This loop generates the lightning
			if (i == count - 1) { // First we check if this is the last point.



				myLine.SetPosition(i, target.position); // If it is, we set the position to the bolt's final position.
			} 
			else {

				// If it isn't, we set the position to a point along the bolt plus a random offset.
				myLine.SetPosition(i, start + dist * ((i + 1f) / count) + randomPos[index]);
			}
			index++;
			// Four offsets serve every point by wrapping the index.
			if (index >= randomPos.Length){
				index = 0;
			}

		}
		// Width swings between 0.7 and 2.7.
		float w = 1.7f + waveAmplitude * Mathf.Sin(Time.time * waveSpeed);
		myLine.SetWidth(w, w); 
		// Bolt is redrawn about every 0.03 s, not every frame.
		updateLightningAt = Time.time + freq;
	}

	void OnDisable(){
		Stop ();
	}

}
