/*
 * Deactivates target at start based on MainosManager's test mode. With hideWhenTest it hides in
 * test mode, otherwise outside it, so target shows in exactly one mode.
 */
using UnityEngine;

public class TestVersionHide : MonoBehaviour
{
    public bool hideWhenTest = true;

    public GameObject target;

	void Start ()
    {
	    if(hideWhenTest)
        {
            if(MainosManager.Instance.isTestMode())
            {
                target.SetActive(false);            
            }        
        }
        else
        {
            if (!MainosManager.Instance.isTestMode())
            {
                target.SetActive(false);
            }
        }
	}
}
