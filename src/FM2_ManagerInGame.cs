/*
 * Empty MonoBehaviour: its Start and Update callbacks do nothing.
 */
using UnityEngine;

public class FM2_ManagerInGame : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
