/*
 * Runs the revive countdown while the player is a PlayerFall. Play arms it and Update counts time
 * and shows the seconds left. At ResurrectTime the save menu is hidden and the sheep is told to
 * strike, and 1.5 seconds later the fall is ended. Stop pauses the countdown before that point,
 * and KillPlayer skips straight to it.
 */
using UnityEngine;

public class RevivalTimer321 : MonoBehaviour
{
    public exSpriteFont countDownNum;
		
	private int count = 0;
		
	private bool killed = false;
	
	#region Singletone

	private static RevivalTimer321 instance = null;

	public static RevivalTimer321 Instance
	{
		get
		{
			return instance;
		}
	}
	
	private void Awake()
	{
		instance = this;
	}

    #endregion


    void OnApplicationPause(bool pause)
	{
		if(pause)
		{
			Stop(false);
		}
		else
		{
			Play();
		}
	}
	
	private float timer = 0f;
    private bool activeTimer = false;

    public void Play()
    {
        if(GameInfo.GetInstance().Player is PlayerFall == false || MarketVisualModel.Instance.Showed) return;
            
        if (RSManager.curState != RSState.PLAY) return;

        if (InGamePauseMenu.GetInstance() != null)
        {
            InGamePauseMenu.GetInstance().transform.GetComponent<exSprite>().enabled = false;
        }

        activeTimer = true;

        killed = false;
        timer = 0;

        if (ResurrectButtonAnim.GetInstance() != null)
        {
            // The resurrect icon is dimmed when coins not reserved for objectives fall short of
            // the cost.
            if (GameInfo.GetTotalCoin() - GameInfo.GetInstance().GetTotalCoinObjectives() < PlayerRevival.Instance.GetResurrectCost())
            {
                ResurrectButtonAnim.GetInstance().SetOpacity(PlayerRevival.Instance.IconOpacity);
            }
            else
            {
                ResurrectButtonAnim.GetInstance().SetOpacity(1.0f);
            }
        }
	}
	
	
    /// <summary>
    /// Stop(false) leaves 0.1, so this still reports true after a pause; Stop(true) leaves 0.
    /// </summary>
    public bool IsResurrect()
    {
        return timer > 0;
    }

	private void Update()
	{
        if (!activeTimer) return;

		timer += Time.deltaTime;
		
        // Example: with ResurrectTime 3 and timer 1.4, the display shows 2.
        countDownNum.text = (PlayerRevival.Instance.ResurrectTime - (int)timer).ToString();
							
        if (timer >= PlayerRevival.Instance.ResurrectTime && !killed)
        {
            killed = true;
            SaveMeMenu.GetInstance().HideMenu(true);
            SacrificeDevilSheepAnim.GetInstance().KickSolrizo();
        }

        if (timer >= PlayerRevival.Instance.ResurrectTime + 1.5f)
        {
            timer = 0;
            PlayObject player = GameInfo.GetInstance().Player;
            if (player != null && player is PlayerFall)
            {
                (player as PlayerFall).End();
            }
            activeTimer = false;
        }
	}
	
	/// <summary>
	/// Has no effect once the kill step has run.
	/// </summary>
	public void Stop(bool force = false)
	{
        if (GameInfo.GetInstance().Player is PlayerFall && !killed)
        {
            if (force)
            {
                timer = 0;
            }
            else
            {
                timer = 0.1f;
            }
            activeTimer = false;
        }
	}

    public void KillPlayer()
    {
        killed = true;
        activeTimer = true;
        // killed is already true, so Update skips the kill step and ends the fall 1.5 seconds
        // later.
        timer = PlayerRevival.Instance.ResurrectTime;

        SaveMeMenu.GetInstance().HideMenu(true);
        SacrificeDevilSheepAnim.GetInstance().KickSolrizo();
    }
}
