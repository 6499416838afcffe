/*
 * Holds the market's slot transforms and category buttons. It refreshes all of them after
 * purchases change and makes exactly the chosen slot active.
 */
using UnityEngine;

public class MarketUI_Slots : MonoBehaviour {
	[SerializeField] Transform[] slots;
	[SerializeField] MarketUI_CategoryButton[] categoryButtons;
		
	public Vector3 GetSlotPosition(int index) {
		// The index is clamped, so with 6 slots an index of 9 returns slot 5 and -1 returns slot
		// 0.
		return slots[Mathf.Clamp(index, 0, (slots.Length - 1))].position;
	}
	
	public MarketUI_Slot GetSlot(int index) {
		return slots[Mathf.Clamp(index, 0, (slots.Length - 1))].GetComponent<MarketUI_Slot>();
	}
	
	public void UpdateSlots() {
		foreach (Transform t in slots) {
			t.GetComponent<MarketUI_Slot>().UpdateInfo();
		}
		foreach (MarketUI_CategoryButton categoryButton in categoryButtons) {
			categoryButton.UpdateItemsToBuy();
		}
	}
	
	public void SetActiveSlot(MarketUI_Slot activeSlot) {
		// Every slot transform must carry a MarketUI_Slot. A slot that is not in the array leaves
		// all of them inactive.
		foreach (Transform t in slots) {
			MarketUI_Slot slot = t.GetComponent<MarketUI_Slot>();
			slot.SetActive(slot == activeSlot);
		}
	}
}
