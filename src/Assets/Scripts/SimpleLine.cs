/*
 * Each frame copies each point's world position into the matching vertex of the line.
 */
using UnityEngine;

public class SimpleLine : MonoBehaviour {

	public LineRenderer line;
	public Transform[] points;

	void Start(){
	}

	void Update () {
		for(int i = 0; i < points.Length; i++){
			line.SetPosition(i, points[i].position);
		}
	}
}
