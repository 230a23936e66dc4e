/*
 * Shows a boss health bar. Start fits its width to the screen. Each frame, Update copies the wave
 * or level HP percent from GeneralManager into the slider and hides the bar on game over or below
 * 1 HP.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelHP : MonoBehaviour {
	public Slider mySlider;
	public Text myText;
	public bool waveHP = false;
    public RectTransform myCanvas;
    public RectTransform myTransform;

    private Vector2 wantedScale;
    public int h = 20;
    public int padding = 10;

    void Start()
    {
        FixScale();
    }

    private void FixScale()
    {
        // Dividing screen pixels by the canvas scale gives canvas units, and padding is removed
        // from both sides: 1080 at scale 1.5 gives 720 - 20 = 700.
        wantedScale.x = Screen.width / myCanvas.localScale.x - padding - padding;
        wantedScale.y = h;
        myTransform.sizeDelta = wantedScale;
    }

    void OnEnable(){
		if (GeneralManager.Instance == null){
			Destroy(gameObject);
		}
		myText.text = "BOSS";
	}
	void Update(){
		
		if (GameManager.Instance.isGameOver()){
			Remove(true);
			return;
		}
		if (waveHP == true){	
			mySlider.value = GeneralManager.Instance.getPercentWaveHP();
			if (GameManager.Instance.isGameOver() || GeneralManager.Instance.getWaveHPCurrent() < 1){
				Remove(true);
			}
			else{
				Remove(false);
			}

		}
		else{
			mySlider.value = GeneralManager.Instance.getPercentLevelHP();
			if (GameManager.Instance.isGameOver() || GeneralManager.Instance.getLevelHPCurrent() < 1){
				Remove(true);
			}
			else {
				Remove(false);
			}

		}

	}
	/// <summary>
	/// True hides the slider and label, false shows them. Update calls this every frame, so the bar
	/// reappears once HP is back to 1 or more.
	/// </summary>
	void Remove(bool status){
		mySlider.gameObject.SetActive(!status);
		myText.enabled = !status;
	}
}
