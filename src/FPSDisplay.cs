/*
 * Shows a frame-time and frame-rate readout for the local player only: Update smooths the frame
 * time, and OnGUI draws it with the lowest and highest rates seen so far.
 */
using UnityEngine;
using UnityEngine.Networking;

public class FPSDisplay : NetworkBehaviour
{
    float deltaTime = 0.0f;
    float fpsmin;
    float fpsmax;

    private void Start()
    {
        // The average starts from this frame's time, so min and max start at its rate.
        deltaTime = Time.deltaTime;
        fpsmin = 1.0f / deltaTime;
        fpsmax = 1.0f / deltaTime;
    }
    void Update()
    {
        // Exponential moving average moving 10% toward each new frame time, e.g. an average of
        // 0.020 and a frame of 0.030 gives 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        if (isLocalPlayer)
        {
            int w = Screen.width, h = Screen.height;

            GUIStyle style = new GUIStyle();

            // Label height and font size are both 2% of screen height with integer division, e.g.
            // 21 pixels on a 1080-pixel screen.
            Rect rect = new Rect(0, 0, w, h * 2 / 100);
            style.alignment = TextAnchor.UpperLeft;
            style.fontSize = h * 2 / 100;
            style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            float msec = deltaTime * 1000.0f;
            float fps = 1.0f / deltaTime;
            if (fpsmin > fps)
                fpsmin = fps;
            if (fpsmax < fps)
                fpsmax = fps;
            if (fps < 30)
            {
                style.normal.textColor = new Color(0.5f, 0.0f, 0.0f, 1.0f);
            }
            else
            {
                style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
            }
            string text = string.Format("{0:0.0} ms ({1:0.} fps)    ({2:0.} fpsmin)    ({3:0.} fpsmax)", msec, fps, fpsmin, fpsmax);
            GUI.Label(rect, text, style);
        }

    }
}
