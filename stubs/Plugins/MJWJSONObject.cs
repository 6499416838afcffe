// Stand-in for the MJW JSONObject reader: parses real JSON through System.Text.Json; string values keep their JSON escapes, as the callers expect (they decode with UTF8String).
using System.Collections.Generic;
using System.Text.Json;

public class MJWJSONObject
{
	public enum Type
	{
		NULL,
		STRING,
		NUMBER,
		OBJECT,
		ARRAY,
		BOOL
	}

	public delegate void GetFieldResponse(MJWJSONObject obj);

	public Type type = Type.NULL;
	public List<MJWJSONObject> list;
	public List<string> keys;
	// A string value's text between its quotes, escapes left as they are; null for other types.
	public string str;
	public double n;
	public bool b;

	// Text that is not JSON gives a NULL object.
	public MJWJSONObject(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				Fill(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			type = Type.NULL;
			list = null;
			keys = null;
		}
	}

	private MJWJSONObject(JsonElement element)
	{
		Fill(element);
	}

	private void Fill(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<MJWJSONObject>();
				keys = new List<string>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					keys.Add(property.Name);
					list.Add(new MJWJSONObject(property.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<MJWJSONObject>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(new MJWJSONObject(item));
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				string raw = element.GetRawText();
				str = raw.Substring(1, raw.Length - 2);
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = element.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = element.GetBoolean();
				break;
			default:
				type = Type.NULL;
				break;
		}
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

	public MJWJSONObject this[int index]
	{
		get
		{
			return list[index];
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
