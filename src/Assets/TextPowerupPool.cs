/*
 * Fills this Text every frame with GeneralManager's lists of unlocked powerups, stages and
 * vehicles under headings. It does nothing while no GeneralManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPowerupPool : MonoBehaviour
{
    private Text myText;

	void Start ()
    {
        myText = GetComponent<Text>();
	}

    void Update ()
    {
        if(GeneralManager.Instance == null)
        {
            return;
        }

        myText.text =   "UNLOCKED POWER-UPS\n\n" 
                      + GeneralManager.Instance.ListOfPowerups() 
                      + "\nUNLOCKED STAGES:\n\n" 
                      + GeneralManager.Instance.ListOfStages()

                      + "\nUNLOCKED HELIS:\n\n"
                      + GeneralManager.Instance.ListOfVehicles()
        ;
    }
}
