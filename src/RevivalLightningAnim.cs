/*
 * Draws a short lightning bolt between two points for 0.3 seconds with a sound, then hides it and
 * parks it off screen. StartLighting sets the endpoints and arms the effect, and Update moves and
 * rotates the bolt each frame.
 */
using UnityEngine;
using System;

public class RevivalLightningAnim : PlayObject
{
	const string LIGHTNING = "Hermes/Lightning";
	
	public override string GetKeyName()
	{
		return "revivalLightning";
	}
	
	[SerializeField]
	private Transform lightingTransform;
	
	private bool show = false;
	
	private int lightningSoundIndex;
	
	public override void Initialize(bool firstInit)
	{
		if (firstInit)
		{
			lightingTransform.renderer.enabled = false;
			lightingTransform.position = outsidePosition;
			lightingTransform.localScale = new Vector3(2, 2, 2);
			lightningSoundIndex = SoundsPlayer.Instance.GetFoldexIndex(LIGHTNING);
		}
	}
	
	private float lightTick = 0;
	private int flashCount = 0;
	
	private static Vector3 outsidePosition = new Vector3(-100, 0, 0);
	
	public void StartLighting(Vector3 start, Vector3 finish)
	{
		lightTick = 0;
		flashCount = 1;
		start.z -= 0.1f;
		finish.z -= 0.1f;
		
		this.start = start;
		this.finish = finish;

		lightingTransform.renderer.enabled = true;		
		show = true;
		
		// When the first lightning source is still playing, the second source is used, so
		// overlapping strikes both sound.
		if (HermesSourcesStorage.Instance.Lightning.isPlaying)
		{
			SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Lightning_2, lightningSoundIndex, QueueType.NotEnqueueForce);
		}
		else
		{
			SoundsPlayer.Instance.PlayFolder(HermesSourcesStorage.Instance.Lightning, lightningSoundIndex, QueueType.NotEnqueueForce);
		}
	}
	
	private Vector3 bonusPos;
	private Vector3 playerPos;
	private Vector3 hitPos;
	private Vector3 diff;
	private Vector3 middle;
	private Vector3 start;
	private Vector3 finish;
	
	void Update()
	{
		if (lightingTransform == null && !show)
			return;

		lightTick += Time.deltaTime;
		
		if (lightTick < 0.3f)
		{
			bonusPos = start;
			bonusPos.z = 0;
			
			playerPos = finish;
			// The end point gets a random x offset of up to 0.5 either way, but flashCount lets
			// hitPos take it only on the first frame; later frames keep that target.
			playerPos.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			
			if (flashCount > 0)
			{
				hitPos = playerPos;
				
				flashCount --;
			}
			
			diff = hitPos - bonusPos;
			
			// The bolt sprite is placed 70% of the way from start to target and turned along that
			// line plus 180 degrees. Example: start (0,0) and target (0,-10) give middle (0,-7)
			// and a rotation of -90 + 180 = 90 degrees.
			middle = bonusPos + diff * 0.7f;
			
			lightingTransform.rotation = Quaternion2DHelper.RotationWithDegrees(Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg + 180);
			lightingTransform.position = middle;
			lightingTransform.renderer.enabled = true;
		}
		else
		{
			show = false;
			
			lightingTransform.renderer.enabled = false;
			lightingTransform.position = outsidePosition;
		}
	}
}
