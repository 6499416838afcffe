// Written from its callers: a server text whose \uXXXX escapes (names, messages) are turned into their characters.
using System.Globalization;
using System.Text;

public class UTF8String
{
	private readonly string text;

	public UTF8String(string source)
	{
		text = Decode(source);
	}

	private static string Decode(string source)
	{
		if (source == null || source.IndexOf("\\u") < 0)
		{
			return source;
		}
		StringBuilder sb = new StringBuilder(source.Length);
		int i = 0;
		while (i < source.Length)
		{
			int code;
			if (source[i] == '\\' && i + 5 < source.Length && source[i + 1] == 'u'
				&& int.TryParse(source.Substring(i + 2, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
			{
				sb.Append((char)code);
				i += 6;
			}
			else
			{
				sb.Append(source[i]);
				i++;
			}
		}
		return sb.ToString();
	}

	public override string ToString()
	{
		return text;
	}
}
