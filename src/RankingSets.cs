/*
 * Builds the friend and world leaderboards as NGUI grid rows and keeps a parallel list of name and
 * score entries for each board. The AddTo methods instantiate a row prefab, reposition the grid
 * and append to the matching list. Update watches each board's scroll position while toggle 1 is
 * active and asks Connect for the next page, or shows a toast once when no pages remain.
 * RefreshSelf rewrites a board's list entries so they include the local player's current progress.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingSets : MonoBehaviour {
	
	[System.Serializable]
	public struct InGameRankInfo
	{
		public PlayerRank Face2d;
		public string Name;
		public string score;
	}
	
	[SerializeField]
	public Dictionary<string, Texture2D> Pic = new Dictionary<string, Texture2D>();
	public UIGrid FriendRankPanel;
	public UIGrid WorldRankPanel;
	
	public GameObject RankContentPre;
	
	public static RankingSets instance;
	
	public Transform FriendRankTrans;
	public Transform WorldRankTrans;
	/// <summary>
	/// These flags limit each end-of-board toast to one showing; this class sets them but does not
	/// clear them.
	/// </summary>
	public bool hasToldFriend = false;
	public bool hasToldWorld = false;
	
	public int WorldPage = 1;
	public int FriendPage = 1;
	public List<InGameRankInfo> WorldListInfo = new List<InGameRankInfo>();
	public List<InGameRankInfo> FriendList = new List<InGameRankInfo>();
	
	public void Start(){
		if(instance==null)
		{
			instance = this;		
		}
	}
	
	public void Update () {
		if(MainmenuMethods.instance.TweenMethods.NowToggle==1){
			if(Connect.instance.NextWorldRank>1&&!Connect.instance.NoMoreWorldRanks){
				// The scroll height is converted to a page count and compared with pages loaded.
				// For example, y = 2721 gives (2721 + 460) / 1590.5 = 2.0, which is greater than 1
				// when NextWorldRank is 2, so page "2" (world) is requested.
				if(((WorldRankTrans.localPosition.y+460) / 1590.5f  )> Connect.instance.NextWorldRank -1){
					Connect.instance.GetNextPage("2");
				}
			}
			if(Connect.instance.NextFriendRank>1&&!Connect.instance.NoMoreFriendRanks){
				// Same test for the friend board, which requests page "1".
				if(((FriendRankTrans.localPosition.y+460) / 1590.5f  )> Connect.instance.NextFriendRank -1){
					Connect.instance.GetNextPage("1");
				}
			}
			if(Connect.instance.NoMoreWorldRanks)
			{
				if(((WorldRankTrans.localPosition.y+460) / 1590.5f  ) > Connect.instance.NextWorldRank - 1 && !hasToldWorld)
				{	
					EtceteraAndroid.showToast("世界排行已经到头了",true);
					hasToldWorld = true;
				}
			}
			if(Connect.instance.NoMoreFriendRanks)
			{
				if(((FriendRankTrans.localPosition.y+460) / 1590.5f  )> Connect.instance.NextFriendRank -1 && !hasToldFriend)
				{
					EtceteraAndroid.showToast("好友排行已经到头了",true);
					hasToldFriend = true;
				}
			}
		}
	}
	
	public void AddToFriendRank(string uid, string meters, string name, string num, string face, bool isFriend)
	{	
		GameObject Go = Instantiate(RankContentPre) as GameObject;
		Go.transform.parent = FriendRankPanel.transform;
		Go.transform.localScale = new Vector3(1,1,1);
		Go.transform.localPosition = new Vector3(0,0,0);
		PlayerRank RankContent = Go.GetComponent<PlayerRank>();
		
		// The rank number is prepended to the clone's name.
		Go.name =  num + Go.name;
		
		UTF8String utf8 = new UTF8String(name);
		name = utf8.ToString();
		
		// Friend rows always pass true and mode 1 to InitContent; world rows pass the caller's
		// isFriend with mode 0.
		RankContent.InitContent(uid, meters + " m", name, num, face,true,1);
		
		FriendRankPanel.Reposition();
		
		InGameRankInfo temp;
		temp = new InGameRankInfo();
			
		temp.Face2d = RankContent;
		temp.Name = name;
		temp.score = meters;
		FriendList.Add (temp);
	}
	
	public void AddToWorldRank(string uid, string meters, string name, string num, string face,bool isFriend)
	{
		GameObject Go = Instantiate(RankContentPre) as GameObject;
		Go.transform.parent = WorldRankPanel.transform;
		Go.transform.localScale = new Vector3(1,1,1);
		Go.transform.localPosition = new Vector3(0,0,0);
		PlayerRank RankContent = Go.GetComponent<PlayerRank>();
		
		Go.name =  num + Go.name;
		
		UTF8String utf8 = new UTF8String(name);
		name = utf8.ToString();
		
		RankContent.InitContent(uid, meters + " m", name, num, face,isFriend,0);
		
		WorldRankPanel.Reposition();
		InGameRankInfo temp;
		temp = new InGameRankInfo();
		
		temp.Face2d = RankContent;
		temp.Name = name;
		temp.score = meters;
		WorldListInfo.Add (temp);
	}
	
	/// <summary>
	/// Resets the scroll before destroying the rows. Destroy takes effect at the end of the frame,
	/// and WorldListInfo is not cleared here.
	/// </summary>
	public void DestroyWorldRank(){
		WorldRankTrans.GetComponent<UIDraggablePanel>().ResetPosition();
		foreach(Transform child in WorldRankPanel.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void DestroyFriendRank(){
		FriendRankTrans.GetComponent<UIDraggablePanel>().ResetPosition();
		foreach(Transform child in FriendRankPanel.transform)
		{
			Destroy(child.gameObject);
		}
	}

	public void RefreshSelfInLeaderBorad() {
		int curProgress = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
		RefreshSelf(WorldListInfo, curProgress);
		RefreshSelf(FriendList, curProgress);
	}
	
	/// <summary>
	/// Works only on the data list and leaves the instantiated rows untouched. The player enters
	/// when current progress is at least the lowest score: their old entry is replaced if their
	/// name is found, otherwise the last entry is dropped. For example, scores 300, 200, 100 with
	/// progress 150 and no match become 300, 200, 150.
	/// </summary>
	public void RefreshSelf(List<InGameRankInfo> list, int curProgress)
	{
		int count = list.Count;
		if (count > 0)
		{
			if (curProgress >= int.Parse(list[count-1].score))
			{
				bool isInList = false;
				foreach (InGameRankInfo i in list)
				{
					if (i.Name == UserInfoPanel.instance.UserName.text)
					{
						// Removing inside the foreach is followed immediately by break, so the
						// enumerator is not advanced after the list changes.
						list.Remove(i);
						isInList = true;
						break;
					}
				}
				if (!isInList)
				{
					list.RemoveAt(count - 1);	
				}
				InGameRankInfo newbie = new InGameRankInfo() {
						Face2d = null,
						Name = UserInfoPanel.instance.UserName.text,
						score = curProgress.ToString()
				};
				list.Add(newbie);	
				list.Sort(CompareDinosByValue);
			}
		}
	}

	/// <summary>
	/// Orders entries by score from high to low, with null scores last. For example, "120" against
	/// "80" gives 40, so the method returns -1 and "120" comes first. Non-numeric scores make
	/// int.Parse throw.
	/// </summary>
	private static int CompareDinosByValue(InGameRankInfo x, InGameRankInfo y)
	{
		if (x.score == null)
		{
			if (y.score == null)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
		else
		{
			if (y.score == null) {
				return -1;
			}
			else {
				int retval = int.Parse(x.score) - int.Parse(y.score);
				if (retval > 0)
				{
					return -1;
				}
				else if (retval == 0)
				{
					return 0;
				}
				else
				{
					return 1;
				}
			}
		}
	}
}
