/*
 * Start sets the slider to the powerup unlock percent (index 0) or the chosen heli's percent. With
 * doUpdate the value is refreshed every frame, either directly or, with doAnim, eased toward the
 * target.
 */
using UnityEngine.UI;
using UnityEngine;

public class UnlockProgressSlider : MonoBehaviour
{
	private Slider mySlider;
	public bool isPowerup;
	public bool doUpdate;
	public bool doAnim;
	
	void Start()
	{
		mySlider = GetComponent<Slider>();
		if( isPowerup == true )
			mySlider.value = GeneralManager.Instance.getUnlockPercent( 0 );
		else
			mySlider.value = GeneralManager.Instance.chosenHeliUnlockPercent();
	}
	
	void Update()
	{
		if( doUpdate == false )
			return;
		
		if( doAnim == true )
		{
			if( isPowerup == true )
				mySlider.value = Mathf.Lerp( mySlider.value, GeneralManager.Instance.getUnlockPercent( 0 ), Time.deltaTime * 10 );
			else
				mySlider.value = Mathf.Lerp( mySlider.value, GeneralManager.Instance.chosenHeliUnlockPercent(), Time.deltaTime * 10 );
		}
		else
		{
			if( isPowerup == true )
				mySlider.value = GeneralManager.Instance.getUnlockPercent( 0 );
			else
				mySlider.value = GeneralManager.Instance.chosenHeliUnlockPercent();
		}
	}
}
