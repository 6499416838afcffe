/*
 * On Awake, finds every active PlayObject in the scene and either destroys its GameObject or
 * deactivates it with its children, optionally logging a warning for each.
 */
using UnityEngine;

public class SceneCleaner : MonoBehaviour
{
	
	[SerializeField]
	private bool m_deleteObjects;
	[SerializeField]
	private bool m_showWarnings = true;

	void Awake()
	{
		Object[] objects = FindObjectsOfType(typeof(PlayObject));
		foreach (Object o in objects)
		{
			PlayObject playObject = (PlayObject)o;
			if (m_deleteObjects)
				Destroy(playObject.gameObject);
			else
				playObject.gameObject.SetActiveRecursively(false);
			if (m_showWarnings)
				Debug.LogWarning("Objects " + playObject.name + " is deactivated");
		}
		
	}
}
