/*
 * Each frame, shows the vehicle or stage unlock text from GeneralManager, or blanks it while the
 * other object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockInfo : MonoBehaviour
{
	public Text info;
	public bool vehicle;
	public GameObject other;
		
	void Start()
	{
		info.text = string.Empty;
	}
	
	void Update()
	{
		if( other.activeSelf == true )
			info.text = string.Empty;
		else if( vehicle == true )
			info.text = GeneralManager.Instance.VehicleUnlockInfo();
		else
			info.text = GeneralManager.Instance.StageUnlockInfo();
	}
}
