using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Queues objectives reported complete and shows them one at a time in survival mode, with applause
/// and a scroll naming the slot. Update shows the next queued objective once CALL_TIME has passed
/// since the last show, and starts hiding after HIDE_TIME, so notices never overlap. Outside
/// survival, or if setup throws, the component disables itself.
/// </summary>
public class ObjectiveNotificator : MonoBehaviour, IInterpolationListener, IObjectiveEvent {
	/// <summary>
	/// A notice shows for 4 s and the next one waits 4.5 s, e.g. shown at 10 it hides after 14, and
	/// the next shows after 14.5.
	/// </summary>
	private const float HIDE_TIME = 4.0f;
	private const float CALL_TIME = 4.5f;
    public static ObjectiveNotificator Instance { get; private set; }
	private inGameScroll scroll;
    private Interpolator m_interpolator = null;
	private float m_time = 0.0f;
	private List<Objective> m_objectives = new List<Objective>();

	private void Awake() {
        if (!LevelController.IsSurvival) {
            this.enabled = false;
            return;
        }

        ObjectiveController.Instance.AddListener(this);
		try {
            m_interpolator = this.GetComponent<Interpolator>();
            m_interpolator.SetState(InterpolationState.Hide);
            m_interpolator.SetListener(this);
            Instance = this;
			scroll = this.GetComponentInChildren<inGameScroll>();
			scroll.Hide();
		} catch (Exception ex) {
			Debug.LogError ("Object notificator didn't initialize. Exception text \"" + ex + "\"");
			this.enabled = false;
		}
		m_time = 0.0f;
	}

	public void ObjectiveCompleated(Objective objective) {
        m_objectives.Add(objective);
    }

	public void ForceHide() {
		if (this.m_interpolator == null || !this.enabled) {
			return;
		}
		// MinValue makes both timers in Update count as expired, so a visible notice starts hiding
		// on the next frame.
		this.m_time = float.MinValue;
		while (m_objectives.Count > 0) {
			m_objectives.RemoveAt(0);
		}
		scroll.Hide ();
	}

	public void InterpolationEnd(InterpolationState state, Interpolator interpolator) {
        if (state == InterpolationState.Hide) {
			scroll.Hide();
        }
    }

    private void ShowObjective(Objective objective) {
		SoundsPlayer.Instance.PlayClip (ObjectsSourcesStorage.Instance.AudioSourceApplause, SoundsManager.Instance.GetRandomClipFromFolder ("Applause"), QueueType.NotEnqueueForce);
		m_time = Time.time;
        m_interpolator.SetState(InterpolationState.ShowUp);
		m_interpolator.Play();
		// Finds which of the three slots holds the objective; if none does, the scroll stays
		// hidden.
		for (int i = 0; i < 3; i++) {
			if (ObjectiveController.Instance.Slots[i] == objective) {
				scroll.SetMission(i);
				scroll.Show(true);
				break;
			}
		}
	}

    private void Update() {
        if (m_objectives.Count > 0 && m_time + CALL_TIME < Time.time) {
            ShowObjective(m_objectives[0]);
            m_objectives.RemoveAt(0);
        }

        if (m_interpolator.GetState() == InterpolationState.ShowUp && m_time + HIDE_TIME < Time.time) {
            m_interpolator.SetState(InterpolationState.Hide);
            m_interpolator.Play();
        }
	}
}
