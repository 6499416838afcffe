/*
 * Registers with MainThread on Start and draws OutfitGUI from OnGUI, but only after LevelStart has
 * set isStarted. The other lifecycle callbacks do nothing.
 */
using UnityEngine;


public class OutfitGUIMarket : MonoBehaviour, IMainThread{
	private bool isStarted = false;
	
	void Awake(){
		// Renames the GameObject to this type's name.
		name = GetType().ToString();
	}
	
	void Start() {
		MainThread.GetInstance().AddListener(this);
	}
	
	void Update(){
	
	}
	

	void OnGUI(){
		if(isStarted){
			OutfitGUI.Draw();
		}
		
	}
	
	#region IMainThread implementation
	public void LevelStart ()
	{
		isStarted = true;
	}
	
	public void LevelEnd(){
		
	}
	public void PlayerDeath(){
		
	}
	public void PlayerFinish(){
		
	}
	
	public void PlayerDeathStart(){
		
	}
	
	#endregion
}
