// Stand-in for the JSONObject plug-in (Unity JSON tree): parses and prints real JSON through System.Text.Json; strings are stored unescaped.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Builds a JSON tree by hand and prints it compactly through Utf8JsonWriter with relaxed escaping.
/// Object fields are kept in insertion order as parallel key and value lists, so a repeated name is
/// stored twice and GetField returns the first match. Add turns a NULL node into an array, and
/// AddField turns one into an object.
/// </summary>
public class JSONObject : JsonTree<JSONObject>
{
	public float n;

	public JSONObject()
	{
	}

	public JSONObject(string text)
	{
		Parse(text);
	}

	protected override string Text(JsonElement element)
	{
		return element.GetString();
	}

	protected override void SetNumber(double value)
	{
		n = (float)value;
	}

	public void Add(JSONObject obj)
	{
		if (type == Type.NULL)
		{
			type = Type.ARRAY;
		}
		if (list == null)
		{
			list = new List<JSONObject>();
		}
		list.Add(obj);
	}

	public void AddField(string name, JSONObject obj)
	{
		if (type == Type.NULL)
		{
			type = Type.OBJECT;
		}
		if (list == null)
		{
			list = new List<JSONObject>();
		}
		if (keys == null)
		{
			keys = new List<string>();
		}
		keys.Add(name);
		list.Add(obj);
	}

	public void AddField(string name, string value)
	{
		JSONObject obj = new JSONObject();
		obj.type = Type.STRING;
		obj.str = value;
		AddField(name, obj);
	}

	public void AddField(string name, float value)
	{
		JSONObject obj = new JSONObject();
		obj.type = Type.NUMBER;
		obj.n = value;
		AddField(name, obj);
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	// Null when the field is missing.
	public JSONObject GetField(string name)
	{
		if (keys != null)
		{
			int index = keys.IndexOf(name);
			if (index >= 0)
			{
				return list[index];
			}
		}
		return null;
	}

	public string print()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				Write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private void Write(Utf8JsonWriter writer)
	{
		switch (type)
		{
			case Type.OBJECT:
				writer.WriteStartObject();
				if (list != null)
				{
					for (int i = 0; i < list.Count; i++)
					{
						writer.WritePropertyName(keys[i]);
						list[i].Write(writer);
					}
				}
				writer.WriteEndObject();
				break;
			case Type.ARRAY:
				writer.WriteStartArray();
				if (list != null)
				{
					foreach (JSONObject item in list)
					{
						item.Write(writer);
					}
				}
				writer.WriteEndArray();
				break;
			case Type.STRING:
				if (str == null)
				{
					writer.WriteNullValue();
				}
				else
				{
					writer.WriteStringValue(str);
				}
				break;
			case Type.NUMBER:
				writer.WriteNumberValue(n);
				break;
			case Type.BOOL:
				writer.WriteBooleanValue(b);
				break;
			default:
				writer.WriteNullValue();
				break;
		}
	}
}
