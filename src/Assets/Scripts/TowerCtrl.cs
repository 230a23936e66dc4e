/*
 * Keeps the object facing the player. Start snaps it onto the player at once. Update turns it
 * toward the player at up to 30 degrees per second, but only while Both() is true or neither
 * Left() nor Right() is. All of this is skipped once the game is over.
 */
using UnityEngine;

public class TowerCtrl : MonoBehaviour
{
	

	void Start()
	{
		if( GameManager.Instance.isGameOver() ==  true )
			return;
		
		Quaternion _lookRotation = Quaternion.LookRotation( GameManager.Instance.getPlayerTransform().position - transform.position, Vector3.up );
		transform.rotation = _lookRotation;
	}
	
	void Update()
	{
		if( GameManager.Instance.isGameOver() ==  true )
			return;
		
		if( GameManager.Instance.Both() == true || ( GameManager.Instance.Left() == false && GameManager.Instance.Right() == false ) )
		{
			Quaternion _lookRotation = Quaternion.LookRotation( GameManager.Instance.getPlayerTransform().position - transform.position, Vector3.up );
			//over time
			transform.rotation = Quaternion.RotateTowards( transform.rotation, _lookRotation, Time.deltaTime * 30 );
		}
	}
	
}
