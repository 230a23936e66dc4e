/*
 * While enabled, moves the local position to a new offset every freq seconds. It cycles through
 * ten random offsets within maxAmplitude and restores the starting position on disable.
 */
using UnityEngine;

public class SimpleShake : MonoBehaviour {

	Vector3 originalPos;
	float updateShakeAt;
	Vector3[] randomPos;
	int posIndex;
	public float freq = .05f;
	public float maxAmplitude = 3;
	int posCount = 10;

	void OnEnable(){
		// Captured on every enable, so the resting position has to be in place before the
		// component is enabled.
		originalPos = transform.localPosition;
		CreateRandomPositions();
	}

	void OnDisable(){
		transform.localPosition = originalPos;
	}

	void Update(){
		if(Time.time > updateShakeAt){
			ShakeMe();
		}
	}

	void CreateRandomPositions(){
		randomPos = new Vector3[posCount];
		for(int i = 0; i < posCount; i++){
			randomPos[i] = Random.insideUnitSphere * maxAmplitude;
		}
	}

	public void ShakeMe(){
		transform.localPosition = originalPos + randomPos[posIndex];

		posIndex++;
		if(posIndex >= randomPos.Length)
			posIndex = 0;

		updateShakeAt = Time.time + freq;
	}
}
