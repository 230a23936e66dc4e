/*
 * When GeneralManager.seasonID is above zero, Start replaces the particle start colour and
 * colour-over-lifetime gradient with the inspector values.
 */
using UnityEngine;
using DG.Tweening;

public class ParticleColorOverride : MonoBehaviour {
	private ParticleSystem particles;
	public Gradient colorOverLifetime;
	public Color startColor = Color.yellow;

	private void Awake() {
		particles = GetComponent<ParticleSystem>();
	}

	void Start () {
		if (GeneralManager.Instance.seasonID > 0) {
			if (particles != null) {
				particles.startColor = startColor;
				var main = particles.main;
				main.startColor = startColor;

				// This local shadows the field, so this.colorOverLifetime refers to the inspector
				// gradient.
				var colorOverLifetime = particles.colorOverLifetime;
				colorOverLifetime.color = this.colorOverLifetime;
			}
		}
	}
}
