/*
 * Each frame picks one of three textures by active shield type: the third above 2, the second
 * above 1, otherwise the first.
 */
using UnityEngine;

public class ShieldTexture : MonoBehaviour {

	public Renderer rendi;
	public Texture2D[] myTextures;
	
	void LateUpdate(){
		if(GameManager.Instance.getActiveShieldType() > 2){
			rendi.material.mainTexture = myTextures[2];
		}else if(GameManager.Instance.getActiveShieldType() > 1){
			rendi.material.mainTexture = myTextures[1];
		}else{
			rendi.material.mainTexture = myTextures[0];
		}
	}
}
