/*
 * Background layer that keeps a tooltip near the camera: SetTooltip places a new image just past
 * the right edge of the screen, and UpdateLayer scrolls the layer and hides the tooltip once it
 * falls behind.
 */
using UnityEngine;

public class TooltipManager : MonoBehaviour, IBackgroundLayer {
    private const float MAX_CAM_SIZE = 8;
    public static TooltipManager Instance { get; private set; }

    private Camera cam;

    [SerializeField]
    private Tooltip tooltip;

    public void UpdateLayer(float dx, float px)
    {
        Vector3 pos = transform.position;
        // Moves at three quarters of dx, so this layer scrolls slower than dx.
        pos.x += dx * 0.75f;
        transform.position = pos;

        if (tooltip.Show)
        {
            if (cam.transform.position.x - cam.orthographicSize * cam.aspect > (tooltip.transform.position.x + tooltip.Width * 0.5f + 2))
            {
                tooltip.Show = false;
            }
        }
    }

    public void SetTooltip(string imageName)
    {
        tooltip.Show = true;
        tooltip.SetSprite(imageName);
        float x = 0;
        x = cam.transform.position.x + cam.orthographicSize * cam.aspect;
        Vector3 pos = tooltip.transform.position;
        // With camera x 10, size 5 and aspect 1.6 the right edge is 18, so a 4-wide tooltip is
        // centered at 20 with its left side on the edge.
        pos.x = x + tooltip.Width * 0.5f;
        tooltip.transform.position = pos;
    }

	// Use this for initialization
	void Start () {
        cam = Camera.mainCamera;
	}

    void Awake() {
        Instance = this;
    }
}
