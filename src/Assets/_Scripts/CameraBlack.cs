/*
 * Keeps one persistent instance that switches myCam on briefly. Blacken enables it for delay
 * seconds, and Update disables it through Lighten once that time has passed.
 */
using UnityEngine;

public class CameraBlack : MonoBehaviour 
{
	public static CameraBlack Instance = null;

	public Camera myCam;

	private bool blackened = false;
	private float timer = 0;

	public float delay = 0.01f;
	// Use this for initialization
	public void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy (gameObject);
		}
		DontDestroyOnLoad (gameObject);
	}

	void Start()
	{
		if (myCam == null)
		{
			return;
		}

		Lighten ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!blackened)
		{
			return;
		}

		if (Time.time > timer)
		{
			Lighten ();
		}
	}

	void Blacken()
	{
		// Ignored while already blackened, so repeated calls don't extend the timer.
		if (myCam == null || blackened)
		{
			return;
		}
		blackened = true;

		timer = Time.time + delay;
		myCam.enabled = true;
	}

	void Lighten()
	{
		if (myCam == null)
		{
			return;
		}
		blackened = false;

		myCam.enabled = false;
	}
}
