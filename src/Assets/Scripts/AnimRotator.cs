/*
 * Rotates this transform toward the Euler angles x, y, z with one DOTween tween built in Start, in
 * local or world space. Other scripts then drive it through Play, PlayBackwards, Pause, Rewind and
 * Kill. The tween runs at once unless manualUse pauses it. When all loops finish, LoopDone may
 * rewind it and destroy the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AnimRotator : MonoBehaviour {
	public bool local = true;
	public float duration = 5.0f;
	public bool manualUse = false;
	public Ease myEase;
	public LoopType myLoop;
	/// <summary>
	/// DOTween reads -1 as endless looping, so LoopDone is reached only with a positive count; for
	/// example, 2 with Yoyo goes out and back, then completes.
	/// </summary>
	public int loopCount = -1;
	public bool autoKill = true;
	public bool stopAtGameOver = false;
	private bool stopped;
	public bool doPaused = false;
	public bool debug = false;
	public float x;
	public float y;
	public float z;
	public bool rewindWhenDone = false;
	public bool destroyWhenDone = false;
	private bool useSequence = false;
	private bool backwards = false;
	public bool resetRotation = false;

	Tween myTween;

	void Start () {
		if (resetRotation) transform.rotation = Quaternion.identity;
		stopped = false;
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		CreateTween();
	}

	void CreateTween () {
		if (local) myTween = transform.DOLocalRotate(new Vector3 (x, y, z), duration, RotateMode.Fast).SetEase(myEase).SetLoops (loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill).SetUpdate(doPaused);
		else myTween = transform.DORotate(new Vector3 (x, y, z), duration, RotateMode.Fast).SetEase(myEase).SetLoops (loopCount, myLoop).OnComplete(LoopDone).SetAutoKill(autoKill).SetUpdate(doPaused);

		if (manualUse) myTween.Pause();
	}

	void LoopDone () {
		if (rewindWhenDone) Rewind();
		if (destroyWhenDone) Destroy (this.gameObject);
	}

	void Update () {
		if (debug) return;
		// The stopped flag limits Kill to one call, and the tween is killed only when the game is
		// over and the player did not win.
		if (stopAtGameOver && !stopped && GameManager.Instance.isGameOver() && !GameManager.Instance.didPlayerWon()) {
			Kill();
		}
	}

	public void Kill () {
		stopped = true;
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
