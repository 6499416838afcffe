/*
 * Component with Pulse, Shake and a loop flag; none of its methods change any state.
 */
using UnityEngine;

public class MarketUI_SlotAnimation : MonoBehaviour {
	bool loop = false;
	
	public void Pulse(bool loop) {
	}
	
	public void Shake() {}
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
