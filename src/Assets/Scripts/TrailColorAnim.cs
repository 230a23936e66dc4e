/*
 * Animates a TrailRenderer's colour gradient. The head keeps startColor, and while lerp is set the
 * tail colour ping-pongs between lerpFrom and lerpTo; the gradient is rebuilt every frame. The
 * alpha keys fade the trail from opaque to transparent. OnEnable resets birthTime and clears the
 * trail so a reused object starts fresh.
 */
using UnityEngine;

public class TrailColorAnim : MonoBehaviour
{
	public TrailRenderer tr;
	private float birthTime;
	
	//Trail renderer
	private Gradient gradient = new Gradient();
	private float alpha = 1.0f;
	
	//start color
	public Color startColor = Color.white;
	
	//lerp color
	public bool lerp = true;
	public Color lerpFrom = Color.blue;
	public Color lerpTo =  Color.cyan;
	private Color lerpedColor = Color.white;
	
	GradientAlphaKey[] alphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1.0f, 0.0f), new GradientAlphaKey( 0.0f, 1.0f ) };
	GradientColorKey[] colorKeys = new GradientColorKey[] { new GradientColorKey( Color.white, 0.0f ), new GradientColorKey( Color.cyan, 1.0f ) };
	
	void Start()
	{
		tr.Clear();	
	}
	
	void OnEnable()
	{
		colorKeys[ 0 ].color = startColor;
		birthTime = Time.time;
		tr.Clear();
	}
	
	public void SetColorKeys()
	{
		if( colorKeys.Length > 0 )
			colorKeys[ 0 ].color = startColor;
		
		if( colorKeys.Length > 1 )
			colorKeys[ 1 ].color = lerpedColor;
	}
	
	void Update()
	{
		if( lerp == false )
			return;
	
		// The input runs from 0 to 1 in half a second and back again, so 0.75 s after enable it
		// gives 0.5, the midpoint of the two colours.
		lerpedColor = Color.Lerp( lerpFrom, lerpTo, Mathf.PingPong( ( Time.time - birthTime ) * 2 , 1 ) );
		colorKeys[ 1 ].color = lerpedColor;
		gradient.SetKeys( colorKeys, alphaKeys );
		tr.colorGradient = gradient;
	}
	
	
}
