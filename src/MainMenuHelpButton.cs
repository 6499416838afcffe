/*
 * Help button placed 3.5 units in from the left edge, two units right of where the exit button
 * lands with the same formula. It registers itself in Start, and a click shows a native Android
 * alert with fixed text and one button.
 */
using System.Collections;
using UnityEngine;
public class MainMenuHelpButton : BoxButton
{

    private bool CanQuit = true;

	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 2);
		base.GetComponent<exSpriteFont> ().enabled = true;
		transform.GetChild (0).GetComponent<exSprite> ().enabled = true;
	}
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		base.GetComponent<exSpriteFont> ().enabled = false;
		transform.GetChild (0).GetComponent<exSprite> ().enabled = false;
	}
	public override void Down(){
		this.transform.localScale = Vector3.one * 1.1f;
	}

	public override void Out(){
		transform.localScale = Vector3.one;
	}

	void Start(){
		Camera mainCamera = Camera.allCameras [0];
		float width = (mainCamera.orthographicSize * mainCamera.aspect);
		Vector3 pos = transform.localPosition;
		pos.x = - width + 3.5f;
		transform.localPosition = pos;
		Show ();
	}

	/// <summary>
	/// Resets the pressed scale before the alert opens.
	/// </summary>
	public override void Click(){
		this.Out ();
        EtceteraAndroid.showAlert("游戏帮助", "关卡一至五为教学关，可以去那里看一看哦~", "行");
	}

    private IEnumerator ExitTimer()
    {
        yield return new WaitForSeconds(0.5f);
        this.CanQuit = true;
    }
}
