/*
 * Applies defaultDamage to myHp when it collides with anything on a masked layer.
 */
using UnityEngine;

public class MyCollision : MonoBehaviour {
	public LayerMask mask;
	public Hitpoints myHp;
	public int defaultDamage = 1;

	void OnCollisionEnter(Collision other){
		// Shifting 1 by the layer number gives that layer's bit in the mask.
		if (((1 << other.gameObject.layer) & mask) != 0) {
			if (myHp != null) {
				if (defaultDamage > 0){
				myHp.GotHit (defaultDamage, other.gameObject.name);
				}
			}
		}
	}
}
