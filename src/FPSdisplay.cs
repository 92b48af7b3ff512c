//A simple FPS counter. Attach this to a GameObject and it'll show the FPS at the top of the screen

using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;
    void Update()
    {
        // Moving average: each frame moves 10% toward the latest frame time, smoothing out spikes.
        deltaTime += (Time.deltaTime - deltaTime)*0.1f;
    }
    void OnGUI()
    {

        int w = Screen.width, h = Screen.height;


        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(w/2, 0, w, h * 2 / 100);

        style.alignment = TextAnchor.UpperLeft;
        // Font is 1/40 of screen height, so 27 px at 1080. The label starts at mid-width.
        style.fontSize = h * 2 / 80;
        style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);

        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}
