/*
 * Shows a simple modal message box drawn with the immediate-mode GUI; Show blocks box-button input
 * and dims the menu, and the OK button undoes both.
 */
using UnityEngine;

public class StandartDialog : MonoBehaviour
{
    private string text;
    private Texture2D texture;

    public static StandartDialog Instance { get; private set; }
    public bool Showed { get; private set; }

    public void Show(string message)
    {
        text = message;
        BoxButtonListener.GetInstance().enabled = false;
        Showed = true;
        if (MainMenuToner.Instane != null)
            MainMenuToner.Instane.Enabled = true;
    }

    private void Hide()
    {
        BoxButtonListener.GetInstance().enabled = true;
        Showed = false;
        if (MainMenuToner.Instane != null)
            MainMenuToner.Instane.Enabled = false;
    }

    void OnGUI()
    {
        if (!Showed)
            return;

        // With an 800x600 screen, w = 200 and h = 150, so the box is 200x150 at (300,225),
        // centred, and the button is 100x45 at (350,300).
        float h = Screen.height * 0.25f;
        float w = Screen.width * 0.25f;

        GUI.Box(new Rect(w * 1.5f, h * 1.5f, w, h), text);

        if (GUI.Button(new Rect(w * 1.75f, h * 2, w * 0.5f, h * 0.3f), "OK"))
        {
            Hide();
        }
    }

    void OnDestroy()
    {
        Destroy(texture);
    }

    void Awake()
    {
        Instance = this;
        Showed = false;

        // Creates a 1x1 texture that OnDestroy releases.
        texture = new Texture2D(1, 1, TextureFormat.Alpha8, false);
        texture.SetPixel(0, 0, Color.black);
        texture.Apply();
    }
}
