/*
 * Plays a one-shot dust puff. Each LateUpdate evaluates the scale and alpha curves at time /
 * animationTime, and the object is destroyed once time reaches animationTime.
 */
using UnityEngine;

public class SheepDust : MonoBehaviour
{
    [SerializeField] private float			animationTime	= 1.0f;
	
	[SerializeField] private AnimationCurve	curveScale		= null;
	[SerializeField] private AnimationCurve	curveAlpha		= null;
	[SerializeField] private float			scale			= 1.0f;

	private float			time	= 0;

    private exSprite sprite;

    void Awake()
	{
        sprite = GetComponent<exSprite>();
	} 
	
	void LateUpdate()
	{
		if (sprite != null) {
			float t = time / animationTime;
            float s = curveScale.Evaluate(t) * scale;
            sprite.scale = new Vector2(s, s);
			sprite.color = new Color(1f, 1f, 1f, curveAlpha.Evaluate(t));
			
		}
		
		if (time >= animationTime) {
			Destroy(gameObject);
		}
		// Time advances after evaluation, so the first frame uses t = 0.
		time += Time.deltaTime;
	}
}
