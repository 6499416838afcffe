/*
 * Changes the _Color of a set of materials, either at once or by lerping over a given time. It
 * notifies one temporary listener with its event ID when the change finishes or is replaced.
 * SetColor picks the state, and Update advances only the lerp state with a TimerWatch before
 * holding the target color.
 */
using UnityEngine;

public class MaterialColorController: MonoBehaviour {
	private const string ShaderPath = "Custom/Atlas/TextureXColor";
	private const string ShaderPathLowDevice = "Custom/Atlas/Flat";
	
	[SerializeField]
	private Material[] matArray;
	
	private State state = State.OnHold;
	
	private Color colorFrom;
	private Color colorTo;
	
	private TimerWatch timer;
	
	IMaterialColorControllerListener tempListener;
	int				 tempListenerEventID;
	
	private enum State {
		OnLerp,
		OnHold,
		OnReset,
		InstantUpdate,
		Stop,
	}
	
	void Awake()
	{
		// Each material gets its shader chosen by QualityEnabler.EnableNight before any color is
		// set.
		for(int i = 0, numOfMat = matArray.Length; i < numOfMat; i++) {
			QualityCheck(matArray[i]);
		}
		
		timer = new TimerWatch(1.0f);
	}
	
	void Update()
	{
		switch (state) {
		case State.OnLerp:
			Color currColor;
			if (timer.Update()) {
				currColor = Color.Lerp(colorFrom, colorTo, timer.TimeProcent);
				UpdateMaterial(currColor);
			} else {
				currColor = colorTo;
				SetState(State.OnHold);
			}
			break;
		}
	}
	
	private void QualityCheck(Material mat)
	{
		if (!QualityEnabler.EnableNight) {
			mat.shader = Shader.Find(ShaderPathLowDevice);
		} else {
			Debug.Log("Change atlas");
			mat.shader = Shader.Find(ShaderPath);
			Debug.Log("Changed atlas");
		}
	}
	
	private void UpdateMaterial(Color color)
	{
		for(int i = 0, numOfMat = matArray.Length; i < numOfMat; i++) {
			matArray[i].SetColor("_Color", color);
		}
	}
	
	private Color GetMaterialColor()
	{
		return matArray[0].GetColor("_Color");
	}
	
	private void SetState(State s)
	{	
		state = s;
		switch(state) {
		case State.OnReset:
			colorFrom = Color.black;
			colorTo = Color.black;
			UpdateMaterial(colorTo);
			// Reset drops the listener without notifying it.
			tempListener = null;
			break;
			
		case State.OnLerp:
			// The lerp for all materials starts from matArray[0]'s current color, so the array
			// must not be empty.
			colorFrom = GetMaterialColor();
			timer.Restart();
			break;
			
		case State.OnHold: case State.InstantUpdate:
			UpdateMaterial(colorTo);
			SendEvent();
			break;
		}
	}

	public void Reset()
	{
		SetState(State.OnReset);
	}
	
	public void Stop()
	{
		SetState(State.Stop);
	}
	
	public void SetColor(Color color, float changeTime, IMaterialColorControllerListener tempListener, int eventID)
	{
		// A listener still waiting from the previous call is notified first, with the previous
		// event ID, because the ID is overwritten only afterwards.
		if (this.tempListener != null) {
			SendEvent();
		}
		this.tempListener = tempListener;
		this.tempListenerEventID = eventID;
		
		colorTo = color;
		if (changeTime == 0) {
			SetState(State.InstantUpdate);
			return;
		}
		
		timer.Interval = changeTime;
		SetState(State.OnLerp);
	}
	
	public void RemoveTempListener() 
	{
		this.tempListener = null;
	}
	
	private void SendEvent()
	{
		IMaterialColorControllerListener lrs = tempListener;
		// The field is cleared before the callback, so a listener that calls SetColor from inside
		// the callback isn't notified again by that call.
		tempListener = null;
		if (lrs != null)
			lrs.IMaterialColorControllerEvent(tempListenerEventID);
	}
}
