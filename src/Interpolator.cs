// Written from its callers: moves the object's local position, rotation or scale between two values along a curve at a speed, and tells its listener when a pass ends.
using UnityEngine;

public class Interpolator : MonoBehaviour
{
	// Maps the pass progress (0..1) to the interpolation value; empty means linear.
	[SerializeField]
	protected AnimationCurve curve = new AnimationCurve();
	// Passes per second.
	[SerializeField]
	protected float speed = 1f;
	[SerializeField]
	protected bool lerpPosition = true;
	[SerializeField]
	protected bool lerpRotation = false;
	[SerializeField]
	protected bool lerpScale = false;

	protected InterpolationState state = InterpolationState.ShowUp;
	// The current interpolation value: 0 at "from", 1 at "to".
	protected float t;
	// Progress of the current pass: ShowUp and Loop run it 0 -> 1, Hide runs it 1 -> 0.
	protected float progress;

	public bool isPlaying;

	// The scene's path for the position; where it gives none (the two the same), Awake takes the object's own place.
	[SerializeField]
	protected Vector3 positionFrom;
	[SerializeField]
	protected Vector3 positionTo;
	protected Vector3 rotationFrom;
	protected Vector3 rotationTo;
	protected Vector3 scaleFrom = Vector3.one;
	protected Vector3 scaleTo = Vector3.one;

	protected IInterpolationListener listener;

	public AnimationCurve Curve
	{
		get { return curve; }
		set { curve = value; }
	}

	public float Speed
	{
		get { return speed; }
		set { speed = value; }
	}

	public float Interpol
	{
		get { return t; }
	}

	public bool LerpPosition
	{
		get { return lerpPosition; }
		set { lerpPosition = value; }
	}

	public bool LerpRotation
	{
		get { return lerpRotation; }
		set { lerpRotation = value; }
	}

	public bool LerpScale
	{
		get { return lerpScale; }
		set { lerpScale = value; }
	}

	protected void Awake()
	{
		if (positionFrom == positionTo)
		{
			positionFrom = positionTo = transform.localPosition;
		}
		rotationFrom = rotationTo = transform.localEulerAngles;
		scaleFrom = scaleTo = transform.localScale;
	}

	public void SetListener(IInterpolationListener listener)
	{
		this.listener = listener;
	}

	public void SetState(InterpolationState state)
	{
		this.state = state;
	}

	public InterpolationState GetState()
	{
		return state;
	}

	public void SetFrom(Vector3 from)
	{
		positionFrom = from;
	}

	public void SetTo(Vector3 to)
	{
		positionTo = to;
	}

	public void SetRotationFromTo(Vector3 eulerFrom, Vector3 eulerTo)
	{
		rotationFrom = eulerFrom;
		rotationTo = eulerTo;
	}

	public void SetScaleFromTo(Vector3 from, Vector3 to)
	{
		scaleFrom = from;
		scaleTo = to;
	}

	// Starts a pass of the current state from its beginning.
	public void Play()
	{
		progress = state == InterpolationState.Hide ? 1f : 0f;
		isPlaying = true;
		Apply();
	}

	public void Stop()
	{
		isPlaying = false;
	}

	// Jumps to the end of the current pass and reports it.
	public void ForceToFinish()
	{
		progress = state == InterpolationState.Hide ? 0f : 1f;
		Apply();
		Finish();
	}

	protected void Update()
	{
		if (!isPlaying)
		{
			return;
		}
		float step = (Time.timeScale != 0f ? Time.deltaTime : Time.fixedDeltaTime) * speed;
		bool done;
		if (state == InterpolationState.Hide)
		{
			progress -= step;
			done = progress <= 0f;
			if (done)
			{
				progress = 0f;
			}
		}
		else
		{
			progress += step;
			done = progress >= 1f;
			if (done)
			{
				progress = 1f;
			}
		}
		Apply();
		if (done)
		{
			Finish();
		}
	}

	private void Finish()
	{
		isPlaying = false;
		if (listener != null)
		{
			listener.InterpolationEnd(state, this);
		}
	}

	protected void Apply()
	{
		t = curve != null && curve.length > 0 ? curve.Evaluate(progress) : progress;
		Transform self = transform;
		if (lerpPosition)
		{
			self.localPosition = positionFrom + (positionTo - positionFrom) * t;
		}
		if (lerpRotation)
		{
			self.localRotation = Quaternion.Euler(rotationFrom + (rotationTo - rotationFrom) * t);
		}
		if (lerpScale)
		{
			self.localScale = scaleFrom + (scaleTo - scaleFrom) * t;
		}
	}
}
