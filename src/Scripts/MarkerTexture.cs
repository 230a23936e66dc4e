/*
 * When enabled, picks the texture, particle start colour, colour gradient and line material that
 * match GeneralManager's season ID.
 */
using UnityEngine;

public class MarkerTexture : MonoBehaviour {
	public Renderer rendi;
		public Texture2D[] myTextures;
	public Color[] myColors;
	public Gradient[] myGradients;

	public LineRenderer line;
	public Material[] lineMat;

	private int i;
		public ParticleSystem particles;



		void OnEnable(){
		int id = GeneralManager.Instance.seasonID;
		
		// The clamp uses only the texture count, so the colour, gradient and material arrays need
		// at least that many entries.
		id  = Mathf.Clamp(id, 0, myTextures.Length-1);
		rendi.material.mainTexture = myTextures[id];
		var ps = particles;
			var main = ps.main;
			main.startColor = myColors[id];

			var col = ps.colorOverLifetime;
			col.color = myGradients[id];

			particles = ps;
	
		if (line){
			line.material = lineMat[id];
		}
	


	}

}
