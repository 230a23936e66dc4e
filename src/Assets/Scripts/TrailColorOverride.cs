/*
 * In Start, when seasonID is above zero, turns on the sibling TrailColorAnim's lerp, copies these
 * three colours into it and applies them with SetColorKeys.
 */
using UnityEngine;

public class TrailColorOverride : MonoBehaviour
{
	private TrailColorAnim tca;
	
	public Color startColor = Color.yellow;
	public Color lerpFrom = Color.red;
	public Color lerpTo = Color.yellow;
	
	void Awake()
	{
		tca = GetComponent<TrailColorAnim>();
	}
	
	void Start()
	{
		if( GeneralManager.Instance.seasonID <= 0 || tca == null )
			return;
		
		tca.lerp = true;
		tca.startColor = startColor;
		tca.lerpFrom = lerpFrom;
		tca.lerpTo = lerpTo;
		tca.SetColorKeys();
	}
}
