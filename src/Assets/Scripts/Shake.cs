/*
 * Shakes the object's local position around its starting point while duration remains, then snaps
 * it back. Awake saves the Inspector duration and amplitude as defaults and sets duration to zero,
 * so nothing moves until ShakeMe or autoShake starts a shake.
 */
using UnityEngine;

public class Shake : MonoBehaviour {

	Vector3 originalPos;
	public bool autoShake;
	public float duration = .4f;
	float initDuration = .4f;
	public float amplitude = .2f;
	float initAmplitude = .2f;
	float maxAmplitude = 10f;
	public float decreaseFactor = 2f;

	void Awake(){
		originalPos = transform.localPosition;
		initDuration = duration;
		initAmplitude = amplitude;
		duration = 0;

		if(autoShake)
			ShakeMe();
	}

	void Update(){
		Shaking();
	}

	public void ShakeMe(){
		amplitude = initAmplitude;
		duration = initDuration;
	}

	public void ShakeMe(int power){
		// Each point of power adds a tenth; for example, power 30 on the default .2 gives 3.2,
		// with a cap of 10.
		amplitude = initAmplitude + (power/10f);
		if(amplitude > maxAmplitude)
			amplitude = maxAmplitude;

		duration = initDuration;
	}

	public void ShakeMe(float presetPower, float presetDuration){
		amplitude = presetPower;
		if(amplitude > maxAmplitude)
			amplitude = maxAmplitude;

		duration = presetDuration;
	}

	void Shaking(){
		if(duration > 0 && GameManager.Instance != null && !GameManager.Instance.isGameOver()){
			transform.localPosition = originalPos + Random.insideUnitSphere * amplitude;
			// Counts down in unscaled time, so shakes still end during slow motion.
			duration -= Time.unscaledDeltaTime * decreaseFactor;
		}else{
			duration = 0;
			transform.localPosition = originalPos;
		}
	}
}
