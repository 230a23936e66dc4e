/*
 * Scales this transform uniformly to skaalaus over duration with one DOTween tween, created paused
 * and then started in Start unless manualUse is set, in which case another script must call Play.
 * doPaused defaults to true, so the tween ignores Time.timeScale and keeps running while the game
 * is paused.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AnimScale : MonoBehaviour {
	public bool manualUse = false;
	public bool doPaused = true;
	public float duration = 2.0f;
	public float skaalaus = 1.2f;
	public Ease myEase;
	public LoopType myLoop;
	public int loopCount = -1;
	public bool autoKill = true;
	public bool rewindWhenDone = false;
	public bool destroyWhenDone = false;

	Tween myTween;

	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		CreateTween();

		if (!manualUse) Play();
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
