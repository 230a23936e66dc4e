/*
 * Smooths the frame time and draws the rounded FPS as a label at the bottom centre of the screen.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    int leveys = 60;
    int korkeus = 40;

    void Update()
    {
        // This is a moving average that moves 10% toward each new frame time. Unscaled time keeps
        // it independent of timeScale. At a steady 0.02 s per frame it shows 50 FPS.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(w/2 - leveys/2, h - korkeus, leveys, korkeus);
        style.alignment = TextAnchor.UpperCenter;
        // The font is 2% of the screen height, so a 1080-pixel screen gives 21.
        style.fontSize = (h * 2) / 100;
        style.normal.textColor = new Color (0.1f,0.0f,0.5f, 1.0f);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        float fps2 = Mathf.Round(fps);
        string text = fps2 + " FPS";
        GUI.Label(rect, text, style);
    }
}
