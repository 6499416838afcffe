/*
 * Quit button placed 1.5 units in from the left edge that registers itself in Start; a click asks
 * the billing plugin to exit with its own UI.
 */
using System.Collections;
using UnityEngine;
public class MainMenuExitButton : BoxButton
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
		// Minus half the view width is the left edge.
		pos.x = - width + 1.5f;
		transform.localPosition = pos;
		Show ();
	}

	public override void Click(){
		this.Out ();
        // CanQuit blocks repeated clicks; ExitTimer allows them again after half a second.
        if (this.CanQuit)
        {
            this.CanQuit = false;
            CmBillingAndroid.Instance.ExitWithUI();
            this.StartCoroutine(this.ExitTimer());
        }
	}

    private IEnumerator ExitTimer()
    {
        yield return new WaitForSeconds(0.5f);
        this.CanQuit = true;
    }
}
