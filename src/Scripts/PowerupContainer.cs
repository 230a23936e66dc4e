using UnityEngine;
using System;

/// <summary>
/// Inspector-filled table of powerup names and icons. Start and Update do nothing.
/// </summary>
public class PowerupContainer : MonoBehaviour {

    [Serializable]
    public class PowerupList
    {
        public string powerupName;
        public Sprite powerupIcon;
    }

    public PowerupList[] powerupData;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
