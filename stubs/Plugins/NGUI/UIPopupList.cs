// Stand-in for NGUI's UIPopupList: the item list and the selected item, shown on its text label; no drop-down is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public UILabel textLabel;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (mSelectedItem == null)
				return;
			if (textLabel != null)
				textLabel.text = value;
			UIPopupList before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void Start()
	{
		if (textLabel == null)
			return;
		if (string.IsNullOrEmpty(mSelectedItem))
		{
			if (items.Count > 0)
				value = items[0];
		}
		else
		{
			string s = mSelectedItem;
			mSelectedItem = null;
			value = s;
		}
	}
}
