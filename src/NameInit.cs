/*
 * Shows a player's name and ID on one label, e.g. "Ann (ID:42)".
 */
using UnityEngine;

public class NameInit : MonoBehaviour
{
    public UILabel NameLabel;

	public void SetName (string Name, string Id) {
	    NameLabel.text = Name + " (ID:" + Id + ")";
	}
	
	
}
