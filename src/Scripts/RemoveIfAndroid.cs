using UnityEngine;

public class RemoveIfAndroid : MonoBehaviour {

    public GameObject obu; // Object, that is used to display turbulence when firing. Not used in Android.

	// Use this for initialization
	void Start () {
        // Hides obu at start whenever it is assigned.
        if (this.obu)
        {
            this.obu.SetActive(false);
        }
	}
}
