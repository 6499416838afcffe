/*
 * Controls the tooltip panel shown on pause and at level end, which slides down into place. Show
 * enables its sprites and picks a mode. Outside survival, it shows the paper, hides the mission
 * scrolls and asks Hints for tips based on the current level pack. In survival, it shows the
 * scrolls with the level-end result and hides the hints. The slide runs on this object's
 * Interpolator, and InterpolationEnd returns tooltip control to the first wing only after the
 * slide-in finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelInGameTooltip : MonoBehaviour, IInterpolationListener
{
	
	private static LevelInGameTooltip instance = null;
	public static LevelInGameTooltip Instance {
		get {
			return instance;
		}
	}
	
	[SerializeField]
	private exSprite paper;

	[SerializeField]
    private LevelInGameScroll[] scrolls;
	
	[SerializeField]
	private exSprite top;
	
	[SerializeField]
	private exSprite bottom;
	
	[SerializeField]
	private exSprite middle;
	
	[SerializeField]
	private Transform sheeps;

	/// <summary>
	/// Public so callers can replace the head text after Show, which sets it on every call.
	/// </summary>
	public exSpriteFont headText;
	
	[SerializeField]
	private exSpriteFont mainText;
	
	private Interpolator inter;
	
	private SheepWingsTooltip[] wings;
	
	private InGameToolTipHead head;
	
	/// <summary>
	/// Resting local position, read in Awake before any slide has moved the panel.
	/// </summary>
	private Vector3 normalPos;

    /// <summary>
    /// Static flag read by Show in survival mode to choose between the passed and failed level-end
    /// result.
    /// </summary>
    public static bool isPass = false;
	
	public void Show(bool survival, bool levelEnd = false)
	{
		exSprite[] topSprites = this.top.transform.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in topSprites)
			s.enabled = true;
		exSprite[] bottomSprites = this.bottom.transform.GetComponentsInChildren<exSprite>();
		foreach (exSprite s in bottomSprites)
			s.enabled = true;
		exSprite[] middleSprites = this.middle.transform.GetComponentsInChildren<exSprite>();
		foreach (exSprite s in middleSprites)
			s.enabled = true;
        if (!survival)
		{
            exSprite[] paperSprites = this.paper.transform.GetComponentsInChildren<exSprite>();
		    foreach(exSprite s in paperSprites) 
			    s.enabled = true;

            foreach (LevelInGameScroll script in scrolls)
                script.Hide();
                
			mainText.text = "暂停";            
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);

            List<LevelPackHints> hints = new List<LevelPackHints>();
            int levelPackId;
            int levelNum;

            // Fills in the pack id and the level number; only the pack id is used here.
            LevelController.GetLevelPackLevel(out levelPackId, out levelNum);
            // A pack with no case here leaves the list empty, so Hints receives an empty array.
            switch ((Constants.LevelPack)levelPackId)
            {
                case Constants.LevelPack.RUNNER:
                    hints.Add(LevelPackHints.RunnerDeath);
                    hints.Add(LevelPackHints.RunnerJump);
                    break;

                case Constants.LevelPack.BARRIER:
                    // Random.Range with integers excludes the upper bound, so this returns 0 or 1:
                    // a coin flip between two hint sets.
                    if (Random.Range(0, 2) == 0)
                    {
                        hints.Add(LevelPackHints.BarrierDeath);
                        hints.Add(LevelPackHints.BarrierJump);
                    }
                    else
                    {
                        hints.Add(LevelPackHints.BarrierLevitation);
                    }
                    break;

                case Constants.LevelPack.SHEEP:
                    hints.Add(LevelPackHints.SheepDeath);
                    hints.Add(LevelPackHints.SheepDust);
                    hints.Add(LevelPackHints.SheepRide);
                    break;

                case Constants.LevelPack.POWERLIFTER:
                    hints.Add(LevelPackHints.PowerlifterDeath);
                    hints.Add(LevelPackHints.PowerlifterJump);
                    break;

                case Constants.LevelPack.ROPERS:
                    hints.Add(LevelPackHints.PullersDeath);
                    // Returns 0, 1 or 2, picking one of three hints to follow the death hint.
                    switch (Random.Range(0, 3))
                    {
                        case 0:
                            hints.Add(LevelPackHints.PullersJumpCenter);
                            break;

                        case 1:
                            hints.Add(LevelPackHints.PullersJumpSide);
                            break;

                        case 2:
                            hints.Add(LevelPackHints.PullersMegacoin);
                            break;
                    }
                    break;

                case Constants.LevelPack.BULLMAN:
                    if (Random.Range(0, 2) == 0)
                    {
                        hints.Add(LevelPackHints.CowthrowerJump);
                        hints.Add(LevelPackHints.CowthrowerFly);
                    }
                    else
                    {
                        hints.Add(LevelPackHints.CowthrowerDeath);
                    }
                    break;

                case Constants.LevelPack.HERMES:
                    hints.Add(LevelPackHints.PullersMegacoin);
                    break;
            }

            Hints.Instance.Show(hints.ToArray());
        }
        else
		{
		    // Every scroll gets the same levelEnd value and the static isPass value, which
		    // together decide whether its stamp animates.
		    for (int i = 0; i < scrolls.Length; i++)
                 scrolls[i].Show(levelEnd, isPass);

			// Picks one of three fixed captions: passed level end, failed level end, or the plain
			// pause caption when levelEnd is false.
			mainText.text = levelEnd ? (isPass ? "恭喜通关" : "重新开始!") : "暂停";
            mainText.ForceUpdateMesh(mainText.transform.GetComponent<MeshFilter>().mesh);
            Hints.Instance.Hide();
		}
		
		exSprite[] sh = this.sheeps.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in sh) 
			s.enabled = true;
		
		headText.text = "完成星级";
		head.Show();
		
		mainText.enabled = true;
		
		// Wing control stays off during the slide; InterpolationEnd turns it back on.
		wings[0].NeedTooltipControl = false;
		
		// The panel jumps 12 units above its resting position, and the interpolator moves it back
		// down to normalPos.
		inter.SetTo(normalPos);
		this.transform.localPosition = normalPos + new Vector3(0,12,0);
		inter.SetFrom(this.transform.localPosition);
		inter.SetState(InterpolationState.ShowUp);
		inter.Play();
	}
	
	public void Hide()
	{
		exSprite[] topSprites = top.transform.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in topSprites)
			s.enabled = false;
		exSprite[] bottomSprites = bottom.transform.GetComponentsInChildren<exSprite>();
		foreach (exSprite s in bottomSprites)
			s.enabled = false;
		exSprite[] middleSprites = middle.transform.GetComponentsInChildren<exSprite>();
		foreach (exSprite s in middleSprites)
			s.enabled = false;
		exSprite[] paperSprites = paper.transform.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in paperSprites) 
			s.enabled = false;
		
		exSprite[] sh = this.sheeps.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in sh) 
			s.enabled = false;
		
		foreach (LevelInGameScroll script in scrolls)
			script.Hide();

		exSprite[] sheep = sheeps.GetComponentsInChildren<exSprite>();
		foreach(exSprite s in sheep)
			s.enabled = false;
		
		head.Hide();
		
		mainText.enabled = false;
	}
	
	public void InterpolationEnd( InterpolationState state, Interpolator interpolator )
	{
		// Only the ShowUp end of this panel's own interpolator counts; other interpolators and
		// states are ignored.
		if(state == InterpolationState.ShowUp && interpolator == inter)
		{
			wings[0].NeedTooltipControl = true;
		}				
	}
	
	void Awake()
	{
		instance = this;
		head = GetComponentInChildren<InGameToolTipHead>();
		inter = GetComponent<Interpolator>();
		inter.SetListener(this);
		normalPos = this.transform.localPosition;
		wings = sheeps.GetComponentsInChildren<SheepWingsTooltip>();
		
		// Every wing starts without tooltip control; only the first one gets it back after a
		// slide-in.
		foreach(SheepWingsTooltip wing in wings)
			wing.NeedTooltipControl = false;
		
		Hide();
	}
	
}
