/*
 * Shows frames per second in red at the top left, computed from a moving average of frame time
 * that takes in 10% of each new sample.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        // These sizes use integer maths: at a screen height of 1080 px, the rect is 21 px high and
        // the font is 86 px.
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = h * 2 / 25;
        style.normal.textColor = new Color(0.8f, 0.0f, 0.0f, 1.0f);
        float fps = 1.0f / deltaTime;
        string text = fps.ToString("00") + " FPS";
        GUI.Label(rect, text, style);
    }
}
