/*
 * Swings this transform between its start rotation and the angles x, y, z, pausing pauseDelay
 * seconds at each end. The tween plays forward once on start. OnComplete and OnRewind both call
 * LoopDone, which flips the direction and schedules ManualYoyo, so the swing keeps repeating.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class AnimRotatorYoyoSeq : MonoBehaviour {
	public bool local = true;
	public float duration = 5.0f;
	[Space(20)]
	public float pauseDelay = 1.0f;
	public Ease myEase;
	private bool doPaused = false;
	public float x;
	public float y;
	public float z;
	/// <summary>
	/// autoKill stays false so the tween survives completion and can be played again in the other
	/// direction.
	/// </summary>
	private bool autoKill = false;
	private bool useSequence = false;
	private bool backwards = false;

	Tween myTween;

	void Start () {
		DOTween.Init(false, true, LogBehaviour.ErrorsOnly);

		CreateTween();
	}

	void CreateTween () {
		if (local) myTween = transform.DOLocalRotate(new Vector3 (x, y, z), duration, RotateMode.Fast).SetEase(myEase).OnComplete(LoopDone).OnRewind(LoopDone).SetAutoKill(autoKill).SetUpdate(doPaused);
		else myTween = transform.DORotate(new Vector3 (x, y, z), duration, RotateMode.Fast).SetEase(myEase).OnComplete(LoopDone).OnRewind(LoopDone).SetAutoKill(autoKill).SetUpdate(doPaused);
	}

	void LoopDone () {
		backwards = !backwards;
		Invoke("ManualYoyo", pauseDelay);
	}

	void ManualYoyo() {
		if (backwards) PlayBackwards();
		else Play();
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

}
