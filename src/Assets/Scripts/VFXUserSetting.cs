/*
 * Enables the post-process behaviour only when the stored VideoFXSetting is above zero; a missing
 * key reads as 0.
 */
using UnityEngine;
using SleekRender;

public class VFXUserSetting : MonoBehaviour
{
	public SleekRenderPostProcess behaviour;
	
	void Awake()
	{
		Debug.Log( "obsolete script, " + gameObject.name );
		
		if( PlayerPrefs.GetInt( "VideoFXSetting" ) > 0 )
			behaviour.enabled = true;
		else
			behaviour.enabled = false;
	}
}
