/*
 * Lets the user step through the general manager's powerup data, showing a one-based position, the
 * powerup's name and its icon. It can also announce the selected powerup's audio through the sound
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugPowerupUI : MonoBehaviour {
    string powerupName = string.Empty;
    int index = 0;
    public Text teksti;
    public Image ikoni;

    public AudioSource audio;
    // Use this for initialization
    void Start () {
        teksti.text = string.Empty;
        ikoni.sprite = null;
        UpdateUI ();
    }

    /// <summary>
    /// The index wraps around. With 5 entries, stepping +1 from index 4 gives 0, and stepping -1
    /// from 0 gives 4.
    /// </summary>
    public void Browse(int dir) {
        index += dir;

        if (index >= GeneralManager.Instance.powerupData.Length)
            index = 0;
        else if (index < 0)
            index = GeneralManager.Instance.powerupData.Length - 1;

        UpdateUI ();
    }

    void UpdateUI() {
        // Shown as, for example, "3/5", with the name on the next line.
        int paikka = index + 1;
        teksti.text = paikka+ "/" + GeneralManager.Instance.powerupData.Length + "\n" +GeneralManager.Instance.getPowerupName (index);
        ikoni.sprite = GeneralManager.Instance.getPowerupIcon (index);
    }

    public void PlayAudio() {
        if (SoundManager.Instance != null) {
            SoundManager.Instance.Announce( GeneralManager.Instance.getPowerupAudio(GeneralManager.Instance.getPowerupName(index)) );
        }
    }


}
