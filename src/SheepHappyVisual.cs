using UnityEngine;
public class SheepHappyVisual : MonoBehaviour {
	#region variables

	//имя анимации, играющей во время полета прыжка
	private const string ANIM_JUMP = "jump";
	//имя анимации, играющей во время полета падения
	private const string ANIM_DOWN = "down";

	/// <summary>
	/// Null when the object has no ModelSheme; Jump and Down then do nothing instead of throwing.
	/// </summary>
	private ModelSheme md;
	#endregion
	#region Mono

    private void Awake()
    {
		md = GetComponent<ModelSheme>();
		if(md == null) {
			Debug.LogWarning("SheepHappyVisual modelScheme is NULL.");
		}
	}

	#endregion Mono

	public void Jump()
	{
		if(md)
		{
			md.Play(ANIM_JUMP);
		}
	}

	public void Down()
	{
		if(md)
		{
			md.Play(ANIM_DOWN);
		}
	}
}
