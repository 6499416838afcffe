/*
 * Moves the parent inGameScroll through its mission states on each click. While shown, the button
 * is registered with BoxButtonListener, and it grows to 1.1 scale while pressed. The Confirm state
 * spends on an objective slot through ObjectiveController and, on success, removes the button.
 */
using UnityEngine;

public class InGameCancelMissionButton : BoxButton {
	/// <summary>
	/// Read from the direct parent in Awake, so this button must sit right under an object carrying
	/// inGameScroll.
	/// </summary>
	inGameScroll scroll;
	
	public void Show() {
		BoxButtonListener.GetInstance().AddButton(this, 1);
		foreach(exSprite sprite in transform.GetComponentsInChildren<exSprite>()) {
			sprite.enabled = true;
		}
	}
	
	public void Hide() {
		BoxButtonListener.GetInstance().RemoveButton(this);
		foreach(exSprite sprite in transform.GetComponentsInChildren<exSprite>()) {
			sprite.enabled = false;
		}
	}
	
	public override void Down ()
	{
		transform.localScale = Vector3.one * 1.1f;
	}
	
	/// <summary>
	/// Out runs first so the pressed scale is undone. The path goes Description, Terms, Confirm. A
	/// purchase that succeeds sets the objective, shows ThankYou and hides this button, while one
	/// that fails shows NoMoney.
	/// </summary>
	public override void Click ()
	{
		Out();
		
		switch(scroll.State) {
		case MissionScrollState.Description:
			scroll.State = MissionScrollState.Terms;
			break;
		case MissionScrollState.Terms:
			scroll.State = MissionScrollState.Confirm;
			break;
		case MissionScrollState.Confirm:
			bool success = ObjectiveController.Instance.BuyObjectiveSlot(scroll.CurrentObjective);
			if(success) {
				ObjectiveController.Instance.SetNewObjective(scroll.CurrentObjective);
				scroll.State = MissionScrollState.ThankYou;
                Hide();
			} else {
				scroll.State = MissionScrollState.NoMoney;
			}
			break;
		case MissionScrollState.ThankYou:
			scroll.State = MissionScrollState.Description;
			break;
		case MissionScrollState.NoMoney:
			scroll.State = MissionScrollState.Description;
			break;
		case MissionScrollState.Success:
			ObjectiveController.Instance.SetNewObjective(scroll.CurrentObjective);
			scroll.State = MissionScrollState.Description;
			break;
		}
		
		// Runs after every branch, including a state with no case, so the scroll is always redrawn
		// for the state it ends in.
		scroll.Show(false);
	}
	
	public override void Out ()
	{
		transform.localScale = Vector3.one;
	}
	
	void Awake() {
		scroll = transform.parent.GetComponent<inGameScroll>();
	}
}
