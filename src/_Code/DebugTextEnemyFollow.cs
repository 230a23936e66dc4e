using UnityEngine;
using UnityEngine.UI;

public class DebugTextEnemyFollow : MonoBehaviour {
    Text myText;

	void Start () {
	 // Needs a Text on the same GameObject, or Update throws every frame.
	 myText = GetComponent<Text>();
	
	}
	
	// Update is called once per frame
	void Update () {
	    myText.text = "ENEMIES\nFOLLOW:\n" + HeliSettings.enemyFollowPlayer;
	}
}
