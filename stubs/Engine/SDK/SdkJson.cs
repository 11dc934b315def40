// Stand-in for the JSON handling inside the SDKs: writes the answers they send and reads the JSON
// that the Msdk result types parse. Objects read as Dictionary<string, object>, arrays as
// List<object>, numbers as double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Turns dictionaries, lists and scalars into JSON text and back. Encode walks a value recursively,
/// writing any IDictionary as an object and any other IEnumerable that is not a string as an array.
/// Decode reads the text with one shared index and gives null for text that is not exactly one JSON
/// value. Text, Int and List then read fields of a decoded object, giving null or 0 for a field
/// that is missing or null.
/// </summary>
internal static class SdkJson
{
	internal static string Encode(object value)
	{
		StringBuilder sb = new StringBuilder();
		Write(sb, value);
		return sb.ToString();
	}

	private static void Write(StringBuilder sb, object v)
	{
		if (v == null) sb.Append("null");
		else if (v is string || v is char || v is Enum) WriteString(sb, v.ToString());
		else if (v is bool) sb.Append((bool)v ? "true" : "false");
		else if (v is IDictionary)
		{
			sb.Append('{');
			bool first = true;
			foreach (DictionaryEntry e in (IDictionary)v)
			{
				if (!first) sb.Append(',');
				first = false;
				WriteString(sb, e.Key.ToString());
				sb.Append(':');
				Write(sb, e.Value);
			}
			sb.Append('}');
		}
		else if (v is IEnumerable)
		{
			sb.Append('[');
			bool first = true;
			foreach (object o in (IEnumerable)v)
			{
				if (!first) sb.Append(',');
				first = false;
				Write(sb, o);
			}
			sb.Append(']');
		}
		else if (v is IConvertible) sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
		else WriteString(sb, v.ToString());
	}

	private static void WriteString(StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			if (c == '"' || c == '\\') sb.Append('\\').Append(c);
			else if (c == '\n') sb.Append("\\n");
			else if (c == '\r') sb.Append("\\r");
			else if (c == '\t') sb.Append("\\t");
			else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
			else sb.Append(c);
		}
		sb.Append('"');
	}

	/// <summary>The value the text holds, or null when it is not JSON.</summary>
	internal static object Decode(string text)
	{
		if (text == null) return null;
		try
		{
			int i = 0;
			object v = Read(text, ref i);
			Skip(text, ref i);
			return i == text.Length ? v : null;
		}
		catch (FormatException)
		{
			return null;
		}
	}

	private static void Skip(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	private static char Next(string s, ref int i)
	{
		Skip(s, ref i);
		if (i >= s.Length) throw new FormatException();
		return s[i];
	}

	private static object Read(string s, ref int i)
	{
		char c = Next(s, ref i);
		if (c == '{')
		{
			Dictionary<string, object> obj = new Dictionary<string, object>();
			i++;
			if (Next(s, ref i) == '}')
			{
				i++;
				return obj;
			}
			while (true)
			{
				if (Next(s, ref i) != '"') throw new FormatException();
				string key = ReadString(s, ref i);
				if (Next(s, ref i) != ':') throw new FormatException();
				i++;
				obj[key] = Read(s, ref i);
				c = Next(s, ref i);
				i++;
				if (c == '}') return obj;
				if (c != ',') throw new FormatException();
			}
		}
		if (c == '[')
		{
			List<object> list = new List<object>();
			i++;
			if (Next(s, ref i) == ']')
			{
				i++;
				return list;
			}
			while (true)
			{
				list.Add(Read(s, ref i));
				c = Next(s, ref i);
				i++;
				if (c == ']') return list;
				if (c != ',') throw new FormatException();
			}
		}
		if (c == '"') return ReadString(s, ref i);
		int start = i;
		while (i < s.Length && "{}[],: \t\r\n".IndexOf(s[i]) < 0) i++;
		string word = s.Substring(start, i - start);
		if (word == "true") return true;
		if (word == "false") return false;
		if (word == "null") return null;
		return double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	private static string ReadString(string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		i++;
		while (true)
		{
			if (i >= s.Length) throw new FormatException();
			char c = s[i++];
			if (c == '"') return sb.ToString();
			if (c != '\\')
			{
				sb.Append(c);
				continue;
			}
			if (i >= s.Length) throw new FormatException();
			char e = s[i++];
			if (e == 'n') sb.Append('\n');
			else if (e == 'r') sb.Append('\r');
			else if (e == 't') sb.Append('\t');
			else if (e == 'b') sb.Append('\b');
			else if (e == 'f') sb.Append('\f');
			else if (e == 'u')
			{
				if (i + 4 > s.Length) throw new FormatException();
				sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
				i += 4;
			}
			else sb.Append(e);
		}
	}

	/// <summary>Reads a field of a decoded object as text, int or list.</summary>
	internal static string Text(Dictionary<string, object> o, string key)
	{
		object v;
		if (!o.TryGetValue(key, out v) || v == null) return null;
		return v is double ? ((double)v).ToString(CultureInfo.InvariantCulture) : v.ToString();
	}

	internal static int Int(Dictionary<string, object> o, string key)
	{
		object v;
		if (!o.TryGetValue(key, out v) || v == null) return 0;
		if (v is double) return (int)(double)v;
		int n;
		return int.TryParse(v.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
	}

	internal static List<object> List(Dictionary<string, object> o, string key)
	{
		object v;
		return o.TryGetValue(key, out v) ? v as List<object> : null;
	}
}
