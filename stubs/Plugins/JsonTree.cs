// Shared body of the JSON tree stand-ins (JSONObject, MJWJSONObject): node kinds, children and keys, and parsing real JSON through System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public abstract class JsonTree<T> where T : JsonTree<T>, new()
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

	public Type type = Type.NULL;
	public List<T> list;
	public List<string> keys;
	public string str;
	public bool b;

	// How a string value is kept.
	protected abstract string Text(JsonElement element);

	protected abstract void SetNumber(double value);

	// Text that is not JSON gives a NULL object.
	protected void Parse(string text)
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

	private static T Node(JsonElement element)
	{
		T node = new T();
		node.Fill(element);
		return node;
	}

	private void Fill(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				list = new List<T>();
				keys = new List<string>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					keys.Add(property.Name);
					list.Add(Node(property.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list = new List<T>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(Node(item));
				}
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = Text(element);
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				SetNumber(element.GetDouble());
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

	public T this[int index]
	{
		get
		{
			return list[index];
		}
	}
}
