using UnityEngine;

public class ConfirmExit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cancel();
        }
	}

    public void Quit()
    {
        // The flag is written only when a GPManager exists and reports no authenticated user;
        // Application.Quit runs either way.
        if (GPManager.Instance != null && !GPManager.Instance.IsUserAuthenticated())
        {
            PlayerPrefs.SetInt("CancelAutomaticLogin", 1); // fix for freak automatic login after quit attempt
        }

        Application.Quit();
    }

    public void Cancel()
    {
        Debug.Log("cancel");
        MySceneLoader.LoadLevel("title");
    }
}
