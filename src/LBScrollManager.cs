/*
 * Scrolls a world or friend leaderboard by recycling a fixed pool of LeaderboardRecord rows as a
 * ring. Show or Refresh fills the pool from RankingSets for one tab and resets all scroll state.
 * After that, while Showed is set and the active list has more than six entries, Update moves rows
 * from one end of the ring to the other as they leave the visible band, refilling each with the
 * matching entry. Drag speed moves the active parent and decays every frame, and the first and
 * last entries are clamped to the band edges. Awake must run before Refresh, because Refresh reads
 * the camera and rest positions that Awake stores.
 */
using UnityEngine;

public class LBScrollManager : MonoBehaviour
{
	private const int RECORDS_IN_SCREEN = 6;

	[SerializeField]
	private Transform recordsWorldParent;

	[SerializeField]
	private Transform recordsFriendParent;

	private LBButton[] _buttons;

	private Vector3 normalPos;

	private Vector3 normalFriendPos;

	/// <summary>
	/// Set when the downward refill reaches the end of the list; it blocks the upward refill until
	/// the bottom row is fully below the band.
	/// </summary>
	private bool lastOffset;

	private Camera cam;

	[SerializeField]
	private LeaderboardRecord[] recordsWorld;

	[SerializeField]
	private LeaderboardRecord[] recordsFriend;

	/// <summary>
	/// Ring indices into the active record array: topIndex is the highest row and botIndex the
	/// lowest, with botIndex sitting just before topIndex and wrapping at the array ends.
	/// </summary>
	private int topIndex;

	private int botIndex;

	private float velocity;

	/// <summary>
	/// Scroll position in rows; the top row holds rank offset, with 0 meaning a blank row above
	/// rank 1, and it can reach -1 when pulled past the top.
	/// </summary>
	private int offset;

	/// <summary>
	/// Tracks whether the buttons are visible, so Refresh only toggles them when that changes.
	/// </summary>
	private bool buttonsShowed;

	private Vector3 previousMousePositionosition;

	/// <summary>
	/// Read as centre x, centre y, width and height of the visible band relative to the camera;
	/// only y and w are used, so with the camera at y 0 the band runs from 3.7 down to -5.3.
	/// </summary>
	public readonly Vector4 rectBase = new Vector4(0f, -0.8f, 15f, 9f);

	/// <summary>
	/// Band in world space, rebuilt by Refresh from the camera position.
	/// </summary>
	private Vector4 rect = new Vector4(0f, -0.8f, 15f, 9f);

	public bool isWorld;

	/// <summary>
	/// Child LBButton components are looked up on first access and cached, so buttons added later
	/// are not picked up.
	/// </summary>
	private LBButton[] buttons
	{
		get
		{
			if (_buttons == null)
			{
				_buttons = GetComponentsInChildren<LBButton>();
			}
			return _buttons;
		}
	}

	public bool Showed
	{
		get;
		set;
	}

	public static LBScrollManager Instance
	{
		get;
		private set;
	}

	public Transform RecordsWorldParent
	{
		get
		{
			return recordsWorldParent;
		}
	}

	public Transform RecordsFriendParent
	{
		get
		{
			return recordsFriendParent;
		}
	}

	/// <summary>
	/// The leaderboard refresh request is cleared even when the list is already shown; otherwise
	/// the buttons are shown and the world tab opens.
	/// </summary>
	public void Show()
	{
		Connect.instance.RefreshLeaderBoard = false;
		if (Showed)
		{
			return;
		}
		LBButton[] array = buttons;
		foreach (LBButton lBButton in array)
		{
			lBButton.Show();
		}
		buttonsShowed = true;
		Showed = true;
		Refresh(true);
	}

	/// <summary>
	/// Unlike RecordsHide, this also hides the buttons.
	/// </summary>
	public void Hide()
	{
		LBButton[] array = buttons;
		foreach (LBButton lBButton in array)
		{
			lBButton.Hide();
		}
		buttonsShowed = false;
		LeaderboardRecord[] array2 = recordsWorld;
		foreach (LeaderboardRecord leaderboardRecord in array2)
		{
			leaderboardRecord.Hide();
		}
		LeaderboardRecord[] array3 = recordsFriend;
		foreach (LeaderboardRecord leaderboardRecord2 in array3)
		{
			leaderboardRecord2.Hide();
		}
		Showed = false;
	}

	/// <summary>
	/// Rebuilds the pool for one tab: slot 0 becomes a blank top row, slots 1 to botIndex-1 take
	/// ranks from 1 upward, and the last slot takes the next entry when there is one. The other
	/// tab's rows are hidden, and an empty list clears the rows, hides the buttons and shows the
	/// empty screen instead.
	/// </summary>
	public void Refresh(bool isworld)
	{
		isWorld = isworld;
		Vector3 position = cam.transform.position;
		rect = new Vector4(position.x, position.y, 0f, 0f) + rectBase;
		topIndex = 0;
		botIndex = recordsWorld.Length - 1;
		// Parents return to their rest positions so that row positions match the reset ring.
		recordsWorldParent.localPosition = normalPos;
		recordsFriendParent.localPosition = normalFriendPos;
		velocity = 0f;
		offset = 0;
		lastOffset = false;
		if (isWorld)
		{
			LeaderboardRecord[] array = recordsFriend;
			foreach (LeaderboardRecord leaderboardRecord in array)
			{
				leaderboardRecord.Hide();
			}
			if (RankingSets.instance.WorldListInfo.Count == 0)
			{
				LeaderboardRecord[] array2 = recordsWorld;
				foreach (LeaderboardRecord leaderboardRecord2 in array2)
				{
					leaderboardRecord2.Clear();
				}
				if (buttonsShowed)
				{
					buttonsShowed = false;
					LBButton[] array3 = buttons;
					foreach (LBButton lBButton in array3)
					{
						lBButton.Hide();
					}
				}
				if (!LBEmptyScreen.Instance.Showed)
				{
					LBEmptyScreen.Instance.Show();
				}
				return;
			}
			if (!buttonsShowed)
			{
				buttonsShowed = true;
				LBButton[] array4 = buttons;
				foreach (LBButton lBButton2 in array4)
				{
					lBButton2.Show();
				}
			}
			if (LBEmptyScreen.Instance.Showed)
			{
				LBEmptyScreen.Instance.Hide();
			}
			int num;
			// Fills slots while both free slots and entries remain, slot num showing rank num from
			// entry num-1; with 3 entries, num ends at 4.
			for (num = 1; num < botIndex && num - 1 < RankingSets.instance.WorldListInfo.Count; num++)
			{
				RankingSets.InGameRankInfo info = RankingSets.instance.WorldListInfo[num - 1];
				recordsWorld[num].AddNew(num, info);
			}
			// A short list leaves the unused middle slots hidden, with the odd ones getting their
			// exSprite enabled, and blanks both end slots. Otherwise, with more than six entries,
			// the bottom slot gets the seventh entry, labelled with index botIndex.
			if (num < botIndex - 1)
			{
				while (num < botIndex)
				{
					recordsWorld[num].Hide();
					if (num % 2 != 0)
					{
						recordsWorld[num].GetComponent<exSprite>().enabled = true;
					}
					num++;
				}
				recordsWorld[topIndex].Clear();
				recordsWorld[botIndex].Clear();
			}
			else if (RankingSets.instance.WorldListInfo.Count > 6)
			{
				recordsWorld[botIndex].AddNew(botIndex, RankingSets.instance.WorldListInfo[6]);
			}
		}
		else
		{
			LeaderboardRecord[] array5 = recordsWorld;
			foreach (LeaderboardRecord leaderboardRecord3 in array5)
			{
				leaderboardRecord3.Hide();
			}
			if (RankingSets.instance.FriendList.Count == 0)
			{
				LeaderboardRecord[] array6 = recordsFriend;
				foreach (LeaderboardRecord leaderboardRecord4 in array6)
				{
					leaderboardRecord4.Clear();
				}
				if (buttonsShowed)
				{
					buttonsShowed = false;
					LBButton[] array7 = buttons;
					foreach (LBButton lBButton3 in array7)
					{
						lBButton3.Hide();
					}
				}
				if (!LBEmptyScreen.Instance.Showed)
				{
					LBEmptyScreen.Instance.Show();
				}
				return;
			}
			if (!buttonsShowed)
			{
				buttonsShowed = true;
				LBButton[] array8 = buttons;
				foreach (LBButton lBButton4 in array8)
				{
					lBButton4.Show();
				}
			}
			if (LBEmptyScreen.Instance.Showed)
			{
				LBEmptyScreen.Instance.Hide();
			}
			int num2;
			// Same fill as the world branch, over the friend list.
			for (num2 = 1; num2 < botIndex && num2 - 1 < RankingSets.instance.FriendList.Count; num2++)
			{
				RankingSets.InGameRankInfo info2 = RankingSets.instance.FriendList[num2 - 1];
				recordsFriend[num2].AddNew(num2, info2);
			}
			if (num2 < botIndex - 1)
			{
				while (num2 < botIndex)
				{
					recordsFriend[num2].Hide();
					if (num2 % 2 != 0)
					{
						recordsFriend[num2].GetComponent<exSprite>().enabled = true;
					}
					num2++;
				}
				recordsFriend[topIndex].Clear();
				recordsFriend[botIndex].Clear();
			}
			else if (RankingSets.instance.FriendList.Count > 6)
			{
				recordsFriend[botIndex].AddNew(botIndex, RankingSets.instance.FriendList[6]);
			}
		}
	}

	public void RecordsHide()
	{
		LeaderboardRecord[] array = recordsWorld;
		foreach (LeaderboardRecord leaderboardRecord in array)
		{
			leaderboardRecord.Hide();
		}
		LeaderboardRecord[] array2 = recordsFriend;
		foreach (LeaderboardRecord leaderboardRecord2 in array2)
		{
			leaderboardRecord2.Hide();
		}
		Showed = false;
	}

	private void Awake()
	{
		// Each parent's starting position becomes the rest position that Refresh restores.
		normalPos = recordsWorldParent.localPosition;
		normalFriendPos = recordsFriendParent.localPosition;
		// The tag lookup runs once; the legacy camera property gives the tagged object's Camera.
		cam = GameObject.FindGameObjectWithTag("UI_Camera").camera;
		Showed = false;
		Instance = this;
	}

	private void Update()
	{
		// No scrolling happens while the SDK flag is set, while the list is hidden, or when the
		// active list has six or fewer entries; such lists stay as Refresh laid them out.
		if (MainmenuMethods.instance.SDKIsOn)
		{
			return;
		}
		if (!Showed)
		{
			return;
		}
		if (isWorld)
		{
			if (RankingSets.instance.WorldListInfo == null || RankingSets.instance.WorldListInfo.Count <= 6)
			{
				return;
			}
		}
		else if (RankingSets.instance.FriendList == null || RankingSets.instance.FriendList.Count <= 6)
		{
			return;
		}
		if (isWorld)
		{
			// While the top row's lower edge is below the band's top edge, the bottom row moves
			// one row height above the top row and becomes the new top. It shows rank offset after
			// the decrement, or a blank row at 0 or below. The loop stops once offset is negative
			// or lastOffset is set.
			while (recordsWorld[topIndex].transform.position.y - recordsWorld[topIndex].Height * 0.5f < rect.y + rect.w * 0.5f)
			{
				if (offset < 0)
				{
					break;
				}
				if (lastOffset)
				{
					break;
				}
				offset--;
				Vector3 position = recordsWorld[botIndex].transform.position;
				position.y = recordsWorld[topIndex].transform.position.y + recordsWorld[topIndex].Height;
				recordsWorld[botIndex].transform.position = position;
				if (offset >= 1)
				{
					recordsWorld[botIndex].AddNew(offset, RankingSets.instance.WorldListInfo[offset - 1]);
				}
				else
				{
					recordsWorld[botIndex].Clear();
				}
				topIndex = botIndex;
				botIndex--;
				if (botIndex < 0)
				{
					botIndex = recordsWorld.Length - 1;
				}
			}
			// While the bottom row's lower edge is above the band's bottom edge, the top row moves
			// one row height below it and becomes the new bottom, with rank offset+7 from entry
			// offset+6. With 20 entries, offset reaches 13 and fills rank 20 from entry 19; at
			// offset 13 the check 19 > 18 stops the loop and, since 13 < 14, sets lastOffset.
			while (recordsWorld[botIndex].transform.position.y - recordsWorld[botIndex].Height * 0.5f > rect.y - rect.w * 0.5f)
			{
				if (offset + 6 > RankingSets.instance.WorldListInfo.Count - 2)
				{
					if (offset < RankingSets.instance.WorldListInfo.Count - 6)
					{
						lastOffset = true;
					}
					break;
				}
				offset++;
				Vector3 position2 = recordsWorld[topIndex].transform.position;
				position2.y = recordsWorld[botIndex].transform.position.y - recordsWorld[botIndex].Height;
				recordsWorld[topIndex].transform.position = position2;
				botIndex = topIndex;
				topIndex++;
				if (topIndex > recordsWorld.Length - 1)
				{
					topIndex = 0;
				}
				recordsWorld[botIndex].AddNew(offset + 6 + 1, RankingSets.instance.WorldListInfo[offset + 6]);
			}
			// lastOffset clears once the bottom row is entirely below the band, which lets the
			// upward refill resume.
			if (lastOffset && recordsWorld[botIndex].transform.position.y + recordsWorld[botIndex].Height * 0.5f < rect.y - rect.w * 0.5f)
			{
				lastOffset = false;
			}
		}
		else
		{
			// The friend branch mirrors the world branch above.
			while (recordsFriend[topIndex].transform.position.y - recordsFriend[topIndex].Height * 0.5f < rect.y + rect.w * 0.5f)
			{
				if (offset < 0)
				{
					break;
				}
				if (lastOffset)
				{
					break;
				}
				offset--;
				Vector3 position3 = recordsFriend[botIndex].transform.position;
				position3.y = recordsFriend[topIndex].transform.position.y + recordsFriend[topIndex].Height;
				recordsFriend[botIndex].transform.position = position3;
				if (offset >= 1)
				{
					recordsFriend[botIndex].AddNew(offset, RankingSets.instance.FriendList[offset - 1]);
				}
				else
				{
					recordsFriend[botIndex].Clear();
				}
				topIndex = botIndex;
				botIndex--;
				if (botIndex < 0)
				{
					botIndex = recordsFriend.Length - 1;
				}
			}
			while (recordsFriend[botIndex].transform.position.y - recordsFriend[botIndex].Height * 0.5f > rect.y - rect.w * 0.5f)
			{
				if (offset + 6 > RankingSets.instance.FriendList.Count - 2)
				{
					if (offset < RankingSets.instance.FriendList.Count - 6)
					{
						lastOffset = true;
					}
					break;
				}
				offset++;
				Vector3 position4 = recordsFriend[topIndex].transform.position;
				position4.y = recordsFriend[botIndex].transform.position.y - recordsFriend[botIndex].Height;
				recordsFriend[topIndex].transform.position = position4;
				botIndex = topIndex;
				topIndex++;
				if (topIndex > recordsFriend.Length - 1)
				{
					topIndex = 0;
				}
				recordsFriend[botIndex].AddNew(offset + 6 + 1, RankingSets.instance.FriendList[offset + 6]);
			}
			if (lastOffset && recordsFriend[botIndex].transform.position.y + recordsFriend[botIndex].Height * 0.5f < rect.y - rect.w * 0.5f)
			{
				lastOffset = false;
			}
		}
		// Tiny speeds snap to zero, and a negative offset forces a steady upward push of 2 units
		// per second.
		if (Mathf.Abs(velocity) <= 0.001f)
		{
			velocity = 0f;
		}
		if (offset < 0)
		{
			velocity = 2f;
		}
		if (Input.GetMouseButtonDown(0))
		{
			previousMousePositionosition = Input.mousePosition;
		}
		// While the button is held, velocity is the pointer's vertical pixel change since the last
		// frame, so the parent follows the drag scaled by frame time.
		if (Input.GetMouseButton(0))
		{
			velocity = (Input.mousePosition - previousMousePositionosition).y;
			previousMousePositionosition = Input.mousePosition;
		}
		if (isWorld)
		{
			// deltaTime is zero when the time scale is zero, so fixedDeltaTime is used then to
			// keep scrolling working.
			recordsWorldParent.localPosition += new Vector3(0f, velocity * ((Time.deltaTime != 0f) ? Time.deltaTime : Time.fixedDeltaTime), 0f);
		}
		else
		{
			recordsFriendParent.localPosition += new Vector3(0f, velocity * ((Time.deltaTime != 0f) ? Time.deltaTime : Time.fixedDeltaTime), 0f);
		}
		// Momentum decays by 0.64 each frame, so a speed of 100 falls below 0.001 after 26 frames
		// and then snaps to zero.
		velocity *= 0.64f;
		if (isWorld)
		{
			// Clamps the ends. If the row whose Position equals the entry count has its lower edge
			// above the band bottom, the parent drops by the gap. If the row with Position 1 has
			// its top edge below the band top, the parent rises by the gap. Either case stops
			// motion and ends the check.
			for (int i = 0; i < recordsWorld.Length; i++)
			{
				int position5 = recordsWorld[i].Position;
				if (position5 == RankingSets.instance.WorldListInfo.Count && recordsWorld[i].transform.position.y - recordsWorld[i].Height * 0.5f > rect.y - rect.w * 0.5f)
				{
					recordsWorldParent.localPosition -= new Vector3(0f, recordsWorld[i].transform.position.y - recordsWorld[i].Height * 0.5f - (rect.y - rect.w * 0.5f), 0f);
					velocity = 0f;
					break;
				}
				if (position5 == 1 && recordsWorld[i].transform.position.y + recordsWorld[i].Height * 0.5f < rect.y + rect.w * 0.5f)
				{
					recordsWorldParent.localPosition += new Vector3(0f, rect.y + rect.w * 0.5f - (recordsWorld[i].transform.position.y + recordsWorld[i].Height * 0.5f), 0f);
					velocity = 0f;
					break;
				}
			}
		}
		else
		{
			// Same clamp for the friend rows.
			for (int j = 0; j < recordsFriend.Length; j++)
			{
				int position6 = recordsFriend[j].Position;
				if (position6 == RankingSets.instance.FriendList.Count && recordsFriend[j].transform.position.y - recordsFriend[j].Height * 0.5f > rect.y - rect.w * 0.5f)
				{
					recordsFriendParent.localPosition -= new Vector3(0f, recordsFriend[j].transform.position.y - recordsFriend[j].Height * 0.5f - (rect.y - rect.w * 0.5f), 0f);
					velocity = 0f;
					break;
				}
				if (position6 == 1 && recordsFriend[j].transform.position.y + recordsFriend[j].Height * 0.5f < rect.y + rect.w * 0.5f)
				{
					recordsFriendParent.localPosition += new Vector3(0f, rect.y + rect.w * 0.5f - (recordsFriend[j].transform.position.y + recordsFriend[j].Height * 0.5f), 0f);
					velocity = 0f;
					break;
				}
			}
		}
	}
}
