using UnityEngine;

public class DebugAvgPos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	    // At 60 fps t is about 0.0067, so each frame closes under 1% of the gap.
	    transform.position = Vector3.Lerp(transform.position, GameManager.Instance.AveragePos(),
	        Time.deltaTime*0.4f);
	}
}
