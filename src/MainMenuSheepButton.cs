/*
 * Slides a model from startPosition toward targetPosition, with both x values aligned in Awake to
 * 10% of the screen width through the first camera. Start then deactivates the object and disables
 * this component, so the slide runs only after outside code re-enables them.
 */
using UnityEngine;

public class MainMenuSheepButton : MonoBehaviour 
{
	#region DATA
	private const string ANIM_IDLE = "idle";
	#endregion

	ModelSheme model;

    [SerializeField]
    Transform alignTransform;

	float t = 0;

    [SerializeField]
    Vector3 startPosition = new Vector3(-8, -10);
    [SerializeField]
    Vector3 targetPosition = new Vector3(-8, -3);

    void Awake()
    {
        if (model == null)
            model = GetComponent<ModelSheme>();

        Vector3 pos = Camera.allCameras[0].ScreenToWorldPoint(
            new Vector3(Screen.width * 0.1f, 0));
        startPosition.x = targetPosition.x = pos.x;
        transform.position = this.startPosition;

        model.Play(ANIM_IDLE);
    }

    void Start()
    {
        this.gameObject.SetActiveRecursively(false);
        this.enabled = false;

    }

    void Update () 
	{
		if (t < 1f) 
		{
            // The step is scaled by the fractional part of Time.time, so the speed varies within
            // each second. Once t passes 1 the model stops moving.
            this.t += Time.deltaTime * 0.5f * (Time.time % 1f);
            this.transform.position = this.startPosition + (targetPosition - startPosition) * t;
		}
	}
}
