/*
 * Each frame sets the shield mesh and material to match the active shield type, using index 2 when
 * the type is above 2, index 1 when above 1, and index 0 otherwise. During the last second of
 * shield time it makes the renderer blink.
 */
using UnityEngine;

public class ShieldVisuals : MonoBehaviour {
	
	public Renderer rendi;
	public Material[] myMaterias;
	public MeshFilter myMesh;
	public Mesh[] shieldMeshes;
	float lastBlink;
	float setBlinkRate = .09f;
	float blinkRate = .09f;
	
	void OnEnable(){
		rendi.enabled = true;
	}
	
	void LateUpdate(){
		if(GameManager.Instance.getActiveShieldType() > 2){
			myMesh.mesh = shieldMeshes[2];
			rendi.material = myMaterias[2];
		}else if(GameManager.Instance.getActiveShieldType() > 1){
			myMesh.mesh = shieldMeshes[1];
			rendi.material = myMaterias[1];
		}else{
			myMesh.mesh = shieldMeshes[0];
			rendi.material = myMaterias[0];
		}
		
		if(GameManager.Instance.getSecondsShieldLeft() < 1f){
			Blink();
		}else{
			rendi.enabled = true;
		}
	}
	
	/// <summary>
	/// The hidden phase lasts setBlinkRate (.09s) and the visible phase half of that, so the shield
	/// is off more than it is on.
	/// </summary>
	void Blink(){
		if(Time.time > blinkRate + lastBlink){
			if(rendi.enabled){
				rendi.enabled = false;
				blinkRate = setBlinkRate;
			}else{
				rendi.enabled = true;
				blinkRate = setBlinkRate/2;
			}
			lastBlink = Time.time;
		}
	}
}
