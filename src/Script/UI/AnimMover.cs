/*
 * Tweens the object along one local axis to targetCoordinate with DOTween, built in Start from the
 * inspector settings. With manualUse, it stays paused for Play, Pause, Rewind and Kill. LoopDone
 * fires on completion and on rewind: with manualYoyo it flips the direction Play uses, and it can
 * also rewind or destroy the object.
 */
using System;
using DG.Tweening;
using UnityEngine;


 
public class AnimMover : MonoBehaviour
{
	public float duration = 8;
	public int loopCount = -1;
	public bool manualUse;
	public Ease myEase;
	public LoopType myLoop;
	public bool autoKill = true;
	bool stopped;
	
	public bool rewindWhenDone;
	public bool destroyWhenDone;
	
	public bool randomSeed = true;
	
	//Move backwards when loop is done?
	public bool manualYoyo;
	
	public MovementAxis chosenAxis;
	
	public float targetCoordinate;
	
	public enum MovementAxis { X, Y, Z }
	
	bool backwards;
	
	Tween myTween;
	
	public bool doPaused;
	
	void Awake()
	{
		if( randomSeed == true )
		{
			// Jitters duration by up to ±4%, so 8 s becomes 7.68 to 8.32 s and copies of the
			// object drift out of sync.
			float roughness = duration * 0.04f;
			duration +=  UnityEngine.Random.Range( -roughness, roughness );
		}
	}
	
	void Start()
	{
		stopped = false;	
		DOTween.Init( false, true, LogBehaviour.ErrorsOnly );
		CreateTween();
	}
	
	void CreateTween()
	{
		switch ( chosenAxis )
		{
		case MovementAxis.X:
			// A loopCount of -1 loops forever. SetUpdate(true) runs the tween on unscaled time, so
			// it keeps moving while the game is paused.
			myTween = transform.DOLocalMoveX( targetCoordinate, duration, false ).SetEase( myEase ).SetLoops( loopCount, myLoop ).OnComplete( LoopDone ).OnRewind( LoopDone ).SetAutoKill( autoKill ).SetUpdate( doPaused );
			break;
		case MovementAxis.Y:
			myTween = transform.DOLocalMoveY( targetCoordinate, duration, false ).SetEase( myEase ).SetLoops( loopCount, myLoop ).OnComplete( LoopDone ).OnRewind( LoopDone ).SetAutoKill( autoKill ).SetUpdate( doPaused );
			break;
		case MovementAxis.Z:
			myTween = transform.DOLocalMoveZ( targetCoordinate, duration, false ).SetEase( myEase ).SetLoops( loopCount, myLoop ).OnComplete( LoopDone ).OnRewind( LoopDone ).SetAutoKill( autoKill ).SetUpdate( doPaused );
			break;
		}
		
		// Manual tweens wait here until Play is called.
		if( manualUse == true )
			myTween.Pause();
	}
	
	void LoopDone()
	{
		if( manualYoyo == true )
		{
			backwards = !backwards;
		}
		
		if( rewindWhenDone )
			Rewind();
		
		if( destroyWhenDone )
			Destroy( gameObject );
	}
	
	public void Kill()
	{
		stopped = true;
		myTween.Kill();
	}
	
	public void Play()
	{
		if( backwards == true )
			PlayBackwards();
		else
			myTween.PlayForward();
	}
	
	public void PlayBackwards()
	{
		myTween.PlayBackwards();
	}
	
	public void Pause()
	{
		myTween.Pause();
	}
	
	public void Rewind()
	{
		myTween.Rewind();
	}
	
}
