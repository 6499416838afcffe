/*
 * Animates a shine model. Activate and Deactivate set the direction in which time moves between 0
 * and 1, at 2.5 per second. LateUpdate maps time through the scale curve, multiplies it by a
 * looping one-second pulse for the x and y scale, and writes the scale value as alpha into every
 * vertex colour. Once time reaches 0 with the game running, the hidden animation plays once.
 */
using UnityEngine;

public class MarketGUI_Shine : MonoBehaviour
{
    private float time = 0;
	private ModelSheme shine;
	private AnimationCurve curve;
	private AnimationCurve pulseCurve;
	private float pulseTime = 0.5f;
	private float sign = 1;
	
	private Mesh mesh;
	private bool wasDeactivated = false;
		
	/// <summary>
	/// Start uses shine, so Set must run first. MeshFilter.mesh gives this object its own mesh
	/// copy, so the colours written later affect only this shine.
	/// </summary>
	void Start()
	{
        Renderer r = shine.GetComponentsInChildren<Renderer>(true)[0];
		r.sharedMaterial = MarketVisualModel.ShineMaterial;
    	mesh = shine.GetComponentsInChildren<MeshFilter>(true)[0].mesh;
	}
	
	public void Set(ModelSheme s, AnimationCurve curve, AnimationCurve pulseCurve)
	{
		this.shine = s;
		this.curve = curve;
		this.pulseCurve = pulseCurve;
		Deactivate();
	}

	public void Activate()
	{
		shine.Play("show");
		sign = 1;
		wasDeactivated = false;
		pulseTime = 0f;
	}
	
    public void Deactivate()
	{
		shine.Play("hidden");
		sign = -1;
	}

    void LateUpdate()
    {
		float oldTime = time;
        time = Mathf.Max(0f, Mathf.Min(1f, time + Time.smoothDeltaTime * sign * 2.5f));
	
		pulseTime = (pulseTime + Time.smoothDeltaTime) % 1;
		float scale = curve.Evaluate(time);
		float pulse = scale * pulseCurve.Evaluate(pulseTime);
		
			transform.localScale = new Vector3(pulse, pulse, 1f);
			
			Color shineColor = new Color(1, 1, 1, scale);
			Color[] colors = new Color[mesh.vertexCount];
			for (int i = 0; i < mesh.vertexCount; i++)
				colors[i] = shineColor;
			mesh.colors = colors;
			
		if (Time.timeScale > 0f && time == 0f && !wasDeactivated)
		{
			shine.Play("hidden");
			wasDeactivated = true;
		}
    }
}
