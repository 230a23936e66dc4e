/*
 * Pulses the Image alpha between minAlpha and 1. With minAlpha 0.4, maxAlpha becomes 0.6, and
 * PingPong sweeps 0 to 0.6, rising in 0.3 s.
 */
using UnityEngine;
using UnityEngine.UI;



[RequireComponent( typeof( Image ) )]
public class AnimImageAlpha : MonoBehaviour
{
	private Image image;
	public float minAlpha = 0.4f;
	private float maxAlpha = 0.6f;
	private Color alphaAnim = new Color( 1, 1, 1, 0.4f );
	
	void Start()
	{
		image = GetComponent<Image>();
		minAlpha = Mathf.Clamp( minAlpha, 0, 0.8f );
		maxAlpha = 1 - minAlpha;
		alphaAnim.a = 1;
	}
	
	void Update()
	{
		alphaAnim.a = minAlpha + Mathf.PingPong( Time.time * 2, maxAlpha );
		image.color = alphaAnim;
	}
	
}
