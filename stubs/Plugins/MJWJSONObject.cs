// Stand-in for the MJW JSONObject reader: parses real JSON through System.Text.Json; string values keep their JSON escapes, as the callers expect (they decode with UTF8String).
using System.Collections.Generic;
using System.Text.Json;

public class MJWJSONObject : JsonTree<MJWJSONObject>
{
	public delegate void GetFieldResponse(MJWJSONObject obj);

	public double n;

	public MJWJSONObject()
	{
	}

	public MJWJSONObject(string text)
	{
		Parse(text);
	}

	// A string value's text between its quotes, escapes left as they are.
	protected override string Text(JsonElement element)
	{
		string raw = element.GetRawText();
		return raw.Substring(1, raw.Length - 2);
	}

	protected override void SetNumber(double value)
	{
		n = value;
	}

	public float f
	{
		get
		{
			return (float)n;
		}
	}

	// Number of array elements or object fields.
	public int Count
	{
		get
		{
			return list == null ? 0 : list.Count;
		}
	}

	// Calls response with the named field; a missing field calls nothing.
	public void GetField(string name, GetFieldResponse response)
	{
		if (keys == null)
		{
			return;
		}
		int index = keys.IndexOf(name);
		if (index >= 0)
		{
			response(list[index]);
		}
	}
}
