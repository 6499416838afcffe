// Stand-in for NGUI's UIInput: keeps the typed value and shows it on its label (again when a tap selects the field), or the label's starting text when empty.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public static UIInput current;

	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] protected string mValue = "";
	string mDefaultText = "";
	bool mDoInit = true;


	public string value
	{
		get
		{
			Init();
			return mValue;
		}
		set
		{
			Init();
			if (mValue == value)
				return;
			mValue = value;
			UpdateLabel();
			UIInput before = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = before;
		}
	}

	void Awake()
	{
		Init();
	}

	void OnSelect(bool isSelected)
	{
		if (isSelected)
			UpdateLabel();
	}

	void Init()
	{
		if (!mDoInit || label == null)
			return;
		mDoInit = false;
		mDefaultText = label.text;
		if (!string.IsNullOrEmpty(mValue))
			UpdateLabel();
	}

	void UpdateLabel()
	{
		if (label != null)
			label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
