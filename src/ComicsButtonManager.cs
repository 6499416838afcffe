/*
 * Keeps one replay button made from its prefab. The first Show instantiates it, and later calls
 * reuse it, reactivating it if it is inactive. Hide does nothing until Show has created the
 * instance.
 */
using UnityEngine;

public class ComicsButtonManager : MonoBehaviour
{
	[SerializeField]
	private ComicsButtonReplay comicsButtonReplayPref;
	
	ComicsButtonReplay comicsButtonReplayInst;
	
	public void Show()
	{
		if(comicsButtonReplayInst == null)
		{
			comicsButtonReplayInst = (ComicsButtonReplay)Instantiate(comicsButtonReplayPref);
		}
		else
		if(!comicsButtonReplayInst.gameObject.active)
		{
			comicsButtonReplayInst.gameObject.SetActiveRecursively(true);
		}
		
		comicsButtonReplayInst.Show();
	}
	
	public void Hide()
	{
		if(comicsButtonReplayInst != null)
		{
			comicsButtonReplayInst.Hide();
		}
	}
}
