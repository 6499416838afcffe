/*
 * Places a button near the left edge of the screen and, 1.5 seconds after Start, animates it from
 * a point offset down and to the left into that spot.
 */
using System.Collections;
using UnityEngine;
public class MainMenuAchieveButton : MonoBehaviour
{
    [SerializeField]
    private Interpolator animator;

    private Vector3 startPosition;
    private Vector3 targetPosition;

    private void Awake()
    {
        float num = (float)Screen.width * 0.1f;
        // Screen point at 7% of the width and half the height, turned into world space; z is then
        // taken from the current position so depth is unchanged.
        Vector3 vector = Camera.allCameras[0].ScreenToWorldPoint(new Vector3((float)Screen.width * 0.07f, (float)Screen.height * 0.5f));
        Vector3 position = base.transform.position;
        vector.z = position.z;
        base.transform.position = vector;
        // Uses the assigned animator, else one already on this object, else adds a new one, so
        // ShowWithDelay has one to drive.
        if (this.animator == null)
        {
            this.animator = base.gameObject.GetComponent<Interpolator>();
            if (this.animator == null)
            {
                this.animator = base.gameObject.AddComponent<Interpolator>();
            }
        }
        this.targetPosition = vector;
        this.startPosition = vector - new Vector3(5f, 2f);
    }

    private void Start()
    {
        base.transform.position = this.startPosition;
        base.StartCoroutine(this.ShowWithDelay(1.5f));
    }

    private IEnumerator ShowWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (this.animator != null)
        {
            this.animator.LerpPosition = true;
            this.animator.SetFrom(this.startPosition);
            this.animator.SetTo(this.targetPosition);
            this.animator.Speed = 3f;
            this.animator.SetState(InterpolationState.ShowUp);
            this.animator.Play();
        }
    }
}
