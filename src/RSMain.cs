/*
 * Slides the result screen panel into and out of view, behind a static Active flag that other code
 * reads and writes. Awake registers the instance and records its local position as the resting
 * point. Setting Active to true shows the leaderboard when RSManager is in leaderboard state and
 * plays the interpolator in ShowUp state from 15 units below the resting point to it. Setting it
 * to false hides the leaderboard and plays the interpolator in Hide state with endpoints at the
 * resting point and 15 units above.
 */
using UnityEngine;

public class RSMain : MonoBehaviour, IInterpolationListener{
    static RSMain instance;
    public static RSMain Instance {
        get { return instance; }
    }
    /// <summary>
    /// Static so it can be read without the instance; Initialize sets it to true, so the screen
    /// counts as active from Awake on.
    /// </summary>
    static bool isActive = false;
    Interpolator interpolator;
    Vector3 startPosition;
    void Awake()
    {
        instance = this;
        Initialize();
    }

    void Initialize()
    {
        if(gameObject == null)
        {
            Debug.LogWarning("gameObject of SurvivalResultScreen not found.");
        }
        else
        {
            startPosition = gameObject.transform.localPosition;
            interpolator = gameObject.GetComponent<Interpolator>();

            if (interpolator == null)
            {
                Debug.LogWarning("interpolator of SurvivalResultScreen not found.");

            }
        }
        isActive = true;
    }

	public static bool Active {
        get {
            return isActive;
        }
        set {

            // Without an instance the value is dropped and Active keeps its old value.
            if(instance == null)
            {
                return;
            }
            // Unity's null check also covers a destroyed object; in that case Initialize is
            // retried and the requested value is not applied.
            if (instance.gameObject == null)
            {
                instance.Initialize();
                if (instance.gameObject == null)
                {
                    Debug.LogWarning("gameObject of SurvivalResultScreen is NULL. Can't set Active to " + value);
                }
                return;
            }

            isActive = value;
            if(isActive == true)
            {
                if(RSManager.curState == ResultScreenState.ShowLeaderBoard)
                {
                    LeaderboardManager.Instance.Show();
                }

                if (instance.interpolator != null)
                {
                    instance.interpolator.SetFrom(new Vector3(instance.startPosition.x, instance.startPosition.y - 15.0f, instance.startPosition.z));
                    instance.interpolator.SetTo(instance.startPosition);
                    instance.interpolator.SetState(InterpolationState.ShowUp);
                    instance.interpolator.Play();
                }
            }
            else
            {
                LeaderboardManager.Instance.Hide();
                if (instance.interpolator != null)
                {
                    instance.interpolator.SetTo(instance.startPosition);
                    instance.interpolator.SetFrom(new Vector3(instance.startPosition.x, instance.startPosition.y + 15.0f, instance.startPosition.z));
                    instance.interpolator.SetState(InterpolationState.Hide);
                    // The listener is registered only on this hide path.
                    instance.interpolator.SetListener(instance);
                    instance.interpolator.Play();

                }
            }
	    }
	}

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        if(state == InterpolationState.Hide)
        {
        }
    }
}
