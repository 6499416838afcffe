/*
 * Shows bonus lives as a row of heart slots. InitIcons swaps each slot between the enabled and
 * disabled mesh, and hides slots past the level's maximum. AddBonusLife queues a flying icon that
 * lands on the newest life's slot and lights it when it arrives. Update advances those flights;
 * once StartIconsDone is set and no flight remains, it keeps the slots in step with
 * FM2_BonusLife.AdditionalLifes every frame. Awake registers with MainThread and disables the
 * component, LevelStart loads the saved count and enables it, and LevelEnd hides every slot and
 * disables it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FM2_AdditionalLifesController : MonoBehaviour, IMainThread
{
    /// <summary>
    /// Assigned in Awake, so it refers to whichever instance woke last.
    /// </summary>
    private static FM2_AdditionalLifesController instance = null;
    public static FM2_AdditionalLifesController Instance
    {
        get
        {
            return instance;
        }
    }
	
	
	public void AddBonusLife( Vector3 startPos, FM2_Icon iconPrefab , bool normalScale = false)
	{
	    // The target slot is the newest life, so AdditionalLifes must already include the life
	    // being added; for example, a count of 3 targets slot 2. An index outside the slot array
	    // is logged and the call does nothing.
	    var i = FM2_BonusLife.AdditionalLifes - 1;
	    if (i < 0 || i >= sprites.Length)
	    {
	        Debug.LogWarning("[Bug #1329] i = "+i+"; AdditionalLifes = "+FM2_BonusLife.AdditionalLifes);
	        return;
	    }
		var pp = sprites[i].transform.position;
		// The w component carries the icon's final uniform scale, which BonusLifeAnim reads as its
		// end scale.
		var endPos = new Vector4(pp.x, pp.y, pp.z, 0.275f);
		bonusLifesAnims.Add(new BonusLifeAnim(iconPrefab,  startPos, endPos, sprites[i], enabledMesh, lifesAnimCurve, normalScale));
	}

    [SerializeField]
    private MeshFilter[] sprites;
    [SerializeField]
    private Renderer[] spritesRnd;
    [SerializeField]
    private Mesh enabledMesh;
    [SerializeField]
    private Mesh disabledMesh;
    [SerializeField]
    private AnimationCurve lifesAnimCurve;
	/// <summary>
	/// -1 means nothing has been drawn yet, so the next InitIcons call sees a different count and
	/// redraws.
	/// </summary>
	private int lifes = -1;

    /// <summary>
    /// While false, Update only advances the flights. Once true and the queue is empty, every frame
    /// resyncs the slots with the saved count.
    /// </summary>
    public bool StartIconsDone { get; set; }
	
	[SerializeField]
	private Transform heartDestruction;
	// Максимальное количество жизней.
	int maxLifes;
	
	// ССЫЛКИ
	private List<BonusLifeAnim> bonusLifesAnims = new List<BonusLifeAnim>();
	
	/// <summary>
	/// Redraws only when the count changed or forceUpdate is set. Slots below maxLifes stay visible
	/// and are lit when their index is below lifes. Slots at or past maxLifes are hidden. Example
	/// with 5 slots, maxLifes 3 and lifes 1: slot 0 is lit, slots 1-2 are unlit, slots 3-4 are
	/// hidden. sprites and spritesRnd must be parallel arrays of equal length.
	/// </summary>
	public void InitIcons(int MarketAdditionalLifes, bool forceUpdate = false)
	{
		
		int _lifes = MarketAdditionalLifes;
		if (lifes != _lifes || forceUpdate)
		{
			lifes = _lifes;
			for (int i = 0; i < sprites.Length; i++)
			{
				if (i < maxLifes)
				{
					if (i < lifes)
					{
						// Включить
						sprites[i].sharedMesh = enabledMesh;
					}
					else
					{
						// Выключить
						// Если жизни больше не было, то показать анимацию просто нет сердца "теперь его нет"
						if(sprites[i].sharedMesh == enabledMesh)
						{
							// The mesh is checked before it is swapped, so the effect plays only
							// for a heart that was lit and has just gone out.
							Instantiate(heartDestruction, sprites[i].transform.position, Quaternion.identity);
						}
						sprites[i].sharedMesh = disabledMesh;
					}
					spritesRnd[i].enabled = true;
				}
				else
				{
					spritesRnd[i].enabled = false;
				}
			}
		}
	}
	
	public void InitOnLevelStart()
	{
		// maxLifes must be set before InitIcons, because it decides which slots are shown at all.
		maxLifes = FM2_PowerUpBase.GetPowerUp<FM2_BonusLife>().GetCurrentUpgrade<FM2_BonusLifeUpgrade>().MaxLifes;
		lifes = -1;
		FM2_BonusLife.LoadAdditionalLifes();
		InitIcons(FM2_BonusLife.AdditionalLifes, false);
	}
	
	public void LevelStart()
	{
		InitOnLevelStart();
		enabled = true;
        StartIconsDone = false;
	}
	
	public void LevelEnd()
	{
		// With maxLifes at 0, every slot takes the hidden branch. The forced flag is needed
		// because the count itself has not changed.
		maxLifes = 0;
		InitIcons(lifes, true);
		enabled = false;
	}
	
	public void PlayerDeath()
	{
	
	}
	
	public void PlayerFinish()
	{
	
	}
	
	public void PlayerDeathStart()
	{
	
	}
	
	private void Awake()
	{
		instance = this;
		
		MainThread.GetInstance().AddListener(this);
		
		enabled = false;
	
	}
	
	private void Update()
	{
	    if (StartIconsDone && bonusLifesAnims.Count == 0)
	    {
	        InitIcons(FM2_BonusLife.AdditionalLifes, false);
	    }
	    else
	    {
		    for (int i = bonusLifesAnims.Count - 1; i >= 0; i--)
			{
				// Iterating backwards lets RemoveAt drop a finished flight without skipping the
				// next one.
				if (bonusLifesAnims[i].Update()) bonusLifesAnims.RemoveAt(i);
			}
		}
	}
	
	/// <summary>
	/// One flying icon. It spawns a copy of the prefab, moves and scales it along the curve, then
	/// destroys it and puts targetMesh on the target slot.
	/// </summary>
	private class BonusLifeAnim
	{
		FM2_Icon icon;
		Transform transform;
		
		Vector3 posA;
		Vector3 posB;

        Vector3 scaleA;
        Vector3 scaleB;
		
		float weight;
		
		float speed = 1f;
		
		MeshFilter target;
        Mesh targetMesh;
		
		AnimationCurve lifesAnimCurve;
		public BonusLifeAnim(FM2_Icon iconPrefab, Vector3 startPos, Vector4 endPos, MeshFilter target, Mesh targetMesh, AnimationCurve lifesAnimCurve, bool normalScale = false)
		{
			// The end point takes the start's shifted depth, so the whole flight stays at a single
			// z.
			startPos += new Vector3(0f, 0f, -0.01f);
			endPos.z = startPos.z;
			
			icon = (FM2_Icon)UnityEngine.Object.Instantiate(iconPrefab, startPos, Quaternion.identity);
			transform = icon.transform;
			
			this.target = target;
            this.targetMesh = targetMesh;
			
			this.lifesAnimCurve = lifesAnimCurve;
			
			icon.gameObject.layer = LayerMask.NameToLayer("UI_Components");
			
			posA = startPos;
			posB = endPos;

			// The icon starts at half size unless normalScale is requested.
			scaleA = normalScale ? Vector3.one : new Vector3(0.5f, 0.5f, 1f);
            scaleB = new Vector3(endPos.w, endPos.w, 1f);
			
			// Speed falls in [1, 2), so each flight lasts roughly 0.5 to 1 second and icons
			// launched together arrive at different times.
			speed = UnityEngine.Random.value + 1f;
		}
		public bool Update()
		{
			// Completion is detected on the call after weight reaches 1. Returning true tells the
			// owner to remove this entry.
			if(weight >= 1f) 
			{
				UnityEngine.Object.Destroy(icon.gameObject);
				target.sharedMesh = targetMesh;
				return true;
			}
			
			weight += Time.smoothDeltaTime * speed;
			
			// The curve turns linear progress into the blend factor used for both position and
			// scale.
			float w = lifesAnimCurve.Evaluate(weight);
			transform.position = Vector3.Lerp(posA, posB, w);
			transform.localScale = Vector3.Lerp(scaleA, scaleB, w);
			
			return false;
		}
	}
}
