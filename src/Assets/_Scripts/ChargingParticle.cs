/*
 * Drives a particle system's emission from the game's charge. Emission is off below 20%; above
 * that, the rate grows with the square of the charge.
 */
using UnityEngine;
public class ChargingParticle : MonoBehaviour
{
	public ParticleSystem myParticles;
	private ParticleSystem.EmissionModule emission;
	private ParticleSystem.MinMaxCurve rate;

	private float emissionRate = 180;

	// Use this for initialization
	void Awake ()
	{
		emission = myParticles.emission;
		rate = emission.rateOverTime;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameManager.Instance.getChargePercent() < 0.2f)
		{
			rate.constantMax = 0;
			// The curve is a struct copy, so it must be assigned back.
			emission.rateOverTime = rate;
			emission.enabled = false;
		}
		else
		{
			// Example: a charge of 0.5 gives 0.25*180 = 45 particles per second.
			rate.constantMax = GameManager.Instance.getChargePercent () * GameManager.Instance.getChargePercent () * emissionRate;
			emission.rateOverTime = rate;
			emission.enabled = true;
		}
	}
}
