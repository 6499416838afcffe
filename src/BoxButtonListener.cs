/*
 * Routes mouse button 0 to registered BoxButtons each frame, tier by tier from super down to low.
 * The camera tagged UI_Camera turns the mouse position into world space, and finger id 0 is passed
 * to every call. A press goes down the tiers until a button takes it. A release always reaches the
 * super and high tiers, but reaches medium and low only if nothing above took it. Every button in
 * every tier then gets FingerMove. IsTouchOnGUI is cleared at the start of each frame and set by
 * the buttons during dispatch.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoxButtonListener : MonoBehaviour
{
	private Camera cam;
	public BoxButtonListener(){}
	/// <summary>
	/// Set in Awake, so GetInstance returns null before that, and the last listener to wake
	/// replaces any earlier one.
	/// </summary>
	private static BoxButtonListener instance = null;

	// Named tiers for the main menu: the menu buttons sit lowest, the gear and show-more columns above them, a panel's own buttons on top.
	public static class BoxButtonPriority
	{
		public const int MainMenuCommonButton = BoxButton.PRIOITY_LOW, PlayButton = BoxButton.PRIOITY_LOW;
		public const int SettingsButton = BoxButton.PRIOITY_HIGH, MainMenuShowMoreButton = BoxButton.PRIOITY_HIGH;
		public const int TooltipPanel = BoxButton.PRIORITY_SUPER;
	}
	
	private List<BoxButton> superPriorityButtons = new List<BoxButton>();
	private List<BoxButton> highPriorityButtons = new List<BoxButton>();
	private List<BoxButton> mediumPriorityButtons = new List<BoxButton>();
	private List<BoxButton> lowPriorityButtons = new List<BoxButton>();

	private List<int> superFingerID = new List<int>();
	private List<int> highFingerID = new List<int>();
	private List<int> mediumFingerID = new List<int>();
	
	public static BoxButtonListener GetInstance()
	{
		return instance;
	}

	private void Awake()
	{
		instance = this;
		cam =  GameObject.FindGameObjectWithTag("UI_Camera").camera;
	}



	public bool ContaintsButton(BoxButton button)
	{
		return (superPriorityButtons.Contains(button) || highPriorityButtons.Contains(button) ||
		   mediumPriorityButtons.Contains(button) || lowPriorityButtons.Contains(button));
	}
	
	/// <summary>
	/// Removing first keeps a button in one tier only. The default 1 is the medium tier. A value
	/// outside 0 to 3 matches no case, so the button ends up in no tier.
	/// </summary>
	public void AddButton(BoxButton button, int priority = 1)
	{
		RemoveButton(button);
		
		switch (priority)
		{
		case BoxButton.PRIORITY_SUPER:
			superPriorityButtons.Add(button);
			break;
		case BoxButton.PRIOITY_HIGH:
			highPriorityButtons.Add(button);
			break;
		case BoxButton.PRIOITY_MEDIUM:
			mediumPriorityButtons.Add(button);
			break;
		case BoxButton.PRIOITY_LOW:
			lowPriorityButtons.Add(button);
			break;
		}
	}
	
	public void RemoveButton(BoxButton button)
	{
		if (superPriorityButtons.Contains(button))
		{			
			superPriorityButtons.Remove(button);
		}
		if (highPriorityButtons.Contains(button))
		{			
			highPriorityButtons.Remove(button);
		}
		if (mediumPriorityButtons.Contains(button))
		{			
			mediumPriorityButtons.Remove(button);
		}
		if (lowPriorityButtons.Contains(button))
		{			
			lowPriorityButtons.Remove(button);
		}
	}

	private bool touchOnGUI;
	public bool IsTouchOnGUI 
	{
		get {return touchOnGUI;}
		set {touchOnGUI = value;}
	}

	/// <summary>
	/// Each tier is copied here before it is walked, so a callback can add or remove buttons
	/// without breaking the running foreach. Later passes see the change.
	/// </summary>
	private List<BoxButton> tempButtons = new List<BoxButton>();
	private void Update()
	{
        // Cleared before any dispatch, so the flag reflects only hits found during this frame's
        // passes.
        touchOnGUI = false;
        
		// While the purchase screen is shown, no button gets any event, FingerMove included.
		if(InAppPurchase.IsActivityShowed)
			return;
		Vector2 pv = cam.ScreenToWorldPoint(Input.mousePosition);
        if(Input.GetMouseButtonUp(0))
		{
			bool isPointFree = true;
			if(superPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(superPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					// The null test also catches destroyed buttons through Unity's overloaded
					// comparison. Disabled components are skipped but stay registered. Every
					// button in a tier is tried, so overlapping buttons of one tier can both
					// react.
					if(button != null && button.enabled)
					{
						if(button.FingerUp (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			if(highPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(highPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerUp (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			// isPointFree is tested only from here on, so a release taken by a super or high
			// button keeps it from the medium and low tiers.
			if(isPointFree && mediumPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(mediumPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerUp (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			if(isPointFree && lowPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(lowPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerUp (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
		} else if(Input.GetMouseButtonDown(0))
		{
			bool isPointFree = true;
			if(superPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(superPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerDown (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			if(isPointFree && highPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(highPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerDown (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			if(isPointFree && mediumPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(mediumPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerDown (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
			if(isPointFree && lowPriorityButtons.Count > 0)
			{
				tempButtons.Clear();
				tempButtons.AddRange(lowPriorityButtons);
				foreach (BoxButton button in tempButtons)
				{
					if(button != null && button.enabled)
					{
						if(button.FingerDown (pv.x, pv.y, 0))
						{
							isPointFree = false;
						}
					}
				}
			}
		}

		// Runs every frame, pressed or not. Buttons holding no claim for finger 0 return at once.
		// A held button whose box the pointer has left drops its claim and gets Out.
		if(superPriorityButtons.Count > 0)
		{
			tempButtons.Clear();
			tempButtons.AddRange(superPriorityButtons);
			foreach (BoxButton button in tempButtons)
			{
				if(button != null && button.enabled)
				{
					button.FingerMove(pv.x, pv.y, 0);
				}
			}
		}
		if(highPriorityButtons.Count > 0)
		{
			tempButtons.Clear();
			tempButtons.AddRange(highPriorityButtons);
			foreach (BoxButton button in tempButtons)
			{
				if(button != null && button.enabled)
				{
					button.FingerMove(pv.x, pv.y, 0);
				}
			}
		}
		if(mediumPriorityButtons.Count > 0)
		{
			tempButtons.Clear();
			tempButtons.AddRange(mediumPriorityButtons);
			foreach (BoxButton button in tempButtons)
			{
				if(button != null && button.enabled)
				{
					button.FingerMove(pv.x, pv.y, 0);
				}
			}
		}
		if(lowPriorityButtons.Count > 0)
		{
			tempButtons.Clear();
			tempButtons.AddRange(lowPriorityButtons);
			foreach (BoxButton button in tempButtons)
			{
				if(button != null && button.enabled)
				{
					button.FingerMove(pv.x, pv.y, 0);
				}
			}
		}
	}
}
