using UnityEngine;

public class ParticleTree : MonoBehaviour {
	public ParticleSystem psParent;
	ParticleSystem[] psChildren;

	void OnEnable () {
		if (psParent == null) { // if you didn't assign any parent the bail
			Debug.Log(gameObject.name + " MISSING psParent");
			return;
		}
		
		JustParent();
	}
	
	/// <summary>
	/// Stopping with clear before Play(true) restarts the parent and its children from the start,
	/// even if they are still playing.
	/// </summary>
	void JustParent () {
		psParent.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
		psParent.Play(true);
	}
	
	void EachChild () {
		if (psChildren == null || psChildren.Length < 1) {
			// Children are looked up once and reused afterwards.
			psChildren = GetComponentsInChildren<ParticleSystem>();
		}
		
		foreach (ParticleSystem item in psChildren) {
			item.Clear(); // if you might want to reset the parents time
			// Runs each child through its full duration before playing.
			item.Simulate(item.duration); // if each duration is different and they aren't looped
			item.Play();
		}
	}
}
