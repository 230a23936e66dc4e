/*
 * Displays the start wave and steps it by dir through GeneralManager, redrawing the label after
 * each change.
 */
using UnityEngine.UI;
using UnityEngine;

public class WaveSelector : MonoBehaviour
{
	public Text waveNum;
	
	void Awake()
	{
		waveNum.text = string.Empty + GeneralManager.Instance.getStartWave();
	}
	
	public void BrowseWave( int dir )
	{
		GeneralManager.Instance.BrowseStartWave( dir );
		waveNum.text = string.Empty + GeneralManager.Instance.getStartWave();
	}
}
