/*
 * Animates the presents dropped when Santa's fight ends: Show resets to startPos and shows this
 * object's sprite, Update slides it down over Santa.TIME_TO_DOWN and reveals each present in turn,
 * then Hide disables every child sprite.
 */
using UnityEngine;

public class SantaPresents : MonoBehaviour {
    public static SantaPresents Instance { get; private set; }

    [SerializeField]
    private Transform startPos;
    [SerializeField]
    private Transform downPos;
    [SerializeField]
    private Transform[] presents;
    private SantaPresentsState state;
    private float time;

    private exSprite selfSprite;
    private Transform selfTransform;

    private Transform SelfTransform {
        get
        {
            if (selfTransform == null)
            {
                selfTransform = transform;
            }
            return selfTransform;
        }
    }

    private exSprite SelfSprite
    {
        get
        {
            if (selfSprite == null)
            {
                selfSprite = GetComponent<exSprite>();
            }
            return selfSprite;
        }
    }

    public void Show() {
        // Hide first disables all child sprites, so only this object's own sprite shows and the
        // presents reappear one by one.
        Hide();
        SelfTransform.position = startPos.position;
        SelfSprite.enabled = true;
        time = 0;
        state = SantaPresentsState.Fall;
    }

    public void Hide() {
        SetVisible(false);
        state = SantaPresentsState.Hide;
    }

    private void SetVisible(bool visible) {
        foreach (var r in GetComponentsInChildren<exSprite>())
        {
            r.enabled = visible;
        }
    }

	private void Start () {
        Instance = this;
	}
	
	private void Update () {
        if (state == SantaPresentsState.Hide)
        {
            return;
        }
        // t is taken before time advances, so the first frame after Show draws the start point;
        // both ends of the path are shifted 2 units right.
        float t = time / Santa.TIME_TO_DOWN;
        SelfTransform.position = Vector3.Lerp(startPos.position + new Vector3(2, 0, 0), downPos.position + new Vector3(2, 0, 0), Mathf.Min(1, t));
        time += Time.deltaTime;
        if (t >= 0.2f)
        {
            for (int i = 0; i < presents.Length; ++i)
            {
                // Present i appears once t reaches 0.2*(i+1), one per second; at t=0.45 only
                // presents 0 and 1 are shown, and the loop stops at the first one not yet due.
                if (t < i * 0.2f + 0.2f)
                {
                    break;
                }
                var r = presents[i].GetComponent<exSprite>();
                if (!r.enabled)
                {
                    presents[i].rotation = Quaternion2DHelper.RotationWithDegrees(Random.Range(0f, 360f));
                    r.enabled = true;
                }
            }
        }
        if (t >= 1)
        {
            Hide();
        }
	}
}
