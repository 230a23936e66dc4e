/*
 * Sets every listed camera's orthographic size from GeneralManager at start. After game over, it
 * eases each camera toward 190, whichever way the game ended.
 */
using UnityEngine;
public class CameraZoom : MonoBehaviour
{
	public Camera[] cameras;

	private float targetOrtho = 185;
	public float zoomSpeed = 0.8f;
	private float gameOverOrtho = 190;
	private float stageClearOrtho = 190;

	// Use this for initialization
	void Start ()
	{
		UpdateOrtho();
	}

	/// <summary>
	/// Overwrites any zoom in progress with GeneralManager's size.
	/// </summary>
	public void UpdateOrtho()
	{
		targetOrtho = GeneralManager.Instance.getOrthoSize();
		for (int i = 0; i < cameras.Length; i++)
		{
			cameras[i].orthographicSize = targetOrtho;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if (GameManager.Instance.isGameOver())
		{
			if (GameManager.Instance.didPlayerWon())
			{
				for (int i = 0; i < cameras.Length; i++)
				{
					// The factor deltaTime*zoomSpeed closes a fraction of the gap each frame,
					// about 1.3% at 60 fps, so the size only approaches 190.
					cameras[i].orthographicSize = Mathf.Lerp(cameras[i].orthographicSize, stageClearOrtho, Time.deltaTime * zoomSpeed);
				}
			}
			else
			{
				for (int i = 0; i < cameras.Length; i++)
				{
					cameras[i].orthographicSize = Mathf.Lerp(cameras[i].orthographicSize, gameOverOrtho, Time.deltaTime * zoomSpeed);
				}
			}
		}
	}
}
