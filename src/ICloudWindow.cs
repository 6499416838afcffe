/*
 * Draws a small IMGUI window with Save, Load and Cancel buttons that call the cloud manager. When
 * either call returns true, Update cycles the title through a dash animation and closes the window
 * after about 200 frames.
 */
using UnityEngine;

public class ICloudWindow : MonoBehaviour
{
    private const string NAME = "iCloud";
    /// <summary>
    /// Ten animation frames of a dash moving left and back right, shown as the window title.
    /// </summary>
    private static readonly string[] SLIDER =
    {
        "     -",
        "    - ",
        "   -  ",
        "  -   ",
        " -    ",
        "-     ",
        " -    ",
        "  -   ",
        "   -  ",
        "    - "
    };
    private bool visible;
    private Rect rect;
    private int time;
    private bool process;
    private string title;
    public bool Visible
    {
        get
        {
            return visible;
        }
        set
        {
            SetVisible(value);
        }
    }
    private void OnEnable()
    {
        visible = false;
        Camera camera = Camera.allCameras[0];
        float w = camera.pixelWidth;
        float h = camera.pixelHeight;
        // The window is centred: it starts at 40% of the first camera's size and is 20% of its
        // width on both sides, so it is square. At least one camera must exist.
        rect = new Rect(0.4f * w, 0.4f * h, 0.2f * w, 0.2f * w);
    }
    private void OnGUI()
    {
        if (visible)
        {
            GUI.Window(0, rect, Process, title);
        }
    }
    private void Process(int winID)
    {
        // Buttons start 30 pixels down. Each is (height − 34) / 3.5 tall and spaced (height − 34)
        // / 3 apart. Example: a 200-pixel window gives buttons about 47.4 tall, 55.3 apart.
        float y = 30;
        float factor = (rect.height - y - 4) / 3.5f;
        float factorType = (rect.height - y - 4) / 3;

        if (GUI.Button(new Rect(10, y, rect.width - 20, factor), "Save"))
        {
            if (Game_iCloudManager.GetInstance().SaveState())
            {
                time = 0;
                process = true;
            }
        }

        y += factorType;

        if (GUI.Button(new Rect(10, y, rect.width - 20, factor), "Load"))
        {
            if (Game_iCloudManager.GetInstance().LoadState())
            {
                time = 0;
                process = true;
            }
        }

        y += factorType;

        if (GUI.Button(new Rect(10, y, rect.width - 20, factor), "Cancel"))
        {
            visible = false;
        }
    }
    public void SetVisible(bool flag)
    {
        title = "iCloud     ";
        visible = flag;
        process = false;
    }
    private void Update()
    {
        if (process)
        {
            time++;
            // Each frame lasts 5 Update calls, so a full 10-frame sweep takes 50 updates.
            int index = (time / 5) % SLIDER.Length;
            title = SLIDER[index];
            // Closes after 201 updates regardless of outcome; SetVisible also resets the title and
            // stops the animation.
            if (time > 200)
            {
                SetVisible(false);
            }
            Debug.Log(index);
        }
    }
}
