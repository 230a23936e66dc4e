/*
 * Grows the object from startScale to skaalaus each time it is enabled. OnEnable resets the scale,
 * builds a fresh paused tween if none exists, and plays it. OnDisable kills the tween and clears
 * the reference, so the next enable builds a new tween instead of reusing a dead one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AnimScalePoolable : MonoBehaviour {
	public float duration = 2.0f;
	public float startScale = 1.0f;
	public float skaalaus = 1.2f;
	public Ease myEase;
	private LoopType myLoop;
	/// <summary>
	/// With a single loop the tween completes, and with autoKill it is removed after one grow.
	/// </summary>
	private int loopCount = 1;
	private bool doPaused = false;
	private bool autoKill = true;
	private bool rewindWhenDone = false;
	private bool destroyWhenDone = false;

	Tween myTween;

	void OnEnable () {
		Vector3 skale = Vector3.one * startScale;
		transform.localScale = skale;

		if (myTween == null) {
			DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
			CreateTween();
		}

		Play();
	}

	void OnDisable () {
		if (myTween != null) {
			myTween.Kill();
			myTween = null;
		}
	}

	void CreateTween () {
		myTween = transform.DOScale(skaalaus, duration).SetEase(myEase).SetLoops (loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill).SetUpdate(doPaused);
		myTween.Pause();
	}

	void LoopDone () {
		if (rewindWhenDone) Rewind();
		if (destroyWhenDone) Destroy (this.gameObject);

	}

	public void Kill () {
		myTween.Kill();
	}

	public void Play () {
		myTween.PlayForward();
	}

	public void PlayBackwards () {
		myTween.PlayBackwards();
	}

	public void Pause () {
		myTween.Pause();
	}

	public void Rewind () {
		myTween.Rewind(true);
	}
}
