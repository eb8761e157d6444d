/*
 * Decodes JSON text into plain collections and encodes such collections back. Decoding is
 * recursive descent over one string index passed by ref: each parsing helper skips leading
 * whitespace itself and moves the shared index past what it consumed. jsonDecode parses one value
 * and then requires only whitespace to remain, throwing FormatException otherwise. jsonEncode
 * walks the value graph into a single StringBuilder, choosing the form by each value's runtime
 * type.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Small JSON codec: objects decode to Hashtable, arrays to ArrayList, numbers to double.
/// </summary>
public static class IWMiniJSON
{
	/// <summary>
	/// Null input gives null, but an empty string throws "unexpected end". Trailing text fails: for
	/// "1 x" the number stops at index 1, whitespace is skipped to 2, and 2 is not the length 3, so
	/// it throws at 2.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;
		int index = 0;
		object value = ParseValue(json, ref index);
		SkipWhite(json, ref index);
		if (index != json.Length)
			throw new FormatException("JSON: unexpected text at " + index);
		return value;
	}

	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		EncodeValue(json, builder);
		return builder.ToString();
	}

	static void SkipWhite(string json, ref int index)
	{
		while (index < json.Length && char.IsWhiteSpace(json[index]))
			index++;
	}

	static void Expect(string json, ref int index, char c)
	{
		SkipWhite(json, ref index);
		if (index >= json.Length || json[index] != c)
			throw new FormatException("JSON: '" + c + "' expected at " + index);
		index++;
	}

	static object ParseValue(string json, ref int index)
	{
		SkipWhite(json, ref index);
		if (index >= json.Length)
			throw new FormatException("JSON: unexpected end");
		char c = json[index];
		if (c == '{')
		{
			Hashtable table = new Hashtable();
			index++;
			SkipWhite(json, ref index);
			// An empty object is handled here, so the loop below always starts at a key. A
			// trailing comma, as in {"a":1,}, fails in ParseString, which expects a quote. A
			// repeated key keeps its last value.
			if (index < json.Length && json[index] == '}') { index++; return table; }
			while (true)
			{
				SkipWhite(json, ref index);
				string key = ParseString(json, ref index);
				Expect(json, ref index, ':');
				table[key] = ParseValue(json, ref index);
				SkipWhite(json, ref index);
				if (index < json.Length && json[index] == ',') { index++; continue; }
				Expect(json, ref index, '}');
				return table;
			}
		}
		if (c == '[')
		{
			ArrayList list = new ArrayList();
			index++;
			SkipWhite(json, ref index);
			if (index < json.Length && json[index] == ']') { index++; return list; }
			while (true)
			{
				list.Add(ParseValue(json, ref index));
				SkipWhite(json, ref index);
				if (index < json.Length && json[index] == ',') { index++; continue; }
				Expect(json, ref index, ']');
				return list;
			}
		}
		if (c == '"')
			return ParseString(json, ref index);
		// Literals are matched as a prefix, so "trueish" gives true and leaves "ish", which then
		// fails as unexpected text or a missing separator.
		if (string.CompareOrdinal(json, index, "true", 0, 4) == 0) { index += 4; return true; }
		if (string.CompareOrdinal(json, index, "false", 0, 5) == 0) { index += 5; return false; }
		if (string.CompareOrdinal(json, index, "null", 0, 4) == 0) { index += 4; return null; }
		// Any run of sign, digit, dot or exponent characters is taken, and double.Parse with the
		// invariant culture decides. "1.5e3" gives 1500, while "1-2" or a lone "-" passes the scan
		// and throws FormatException there.
		int start = index;
		while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0)
			index++;
		if (start == index)
			throw new FormatException("JSON: unexpected '" + c + "' at " + index);
		return double.Parse(json.Substring(start, index - start), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	static string ParseString(string json, ref int index)
	{
		Expect(json, ref index, '"');
		StringBuilder builder = new StringBuilder();
		while (true)
		{
			if (index >= json.Length)
				throw new FormatException("JSON: unterminated string");
			char c = json[index++];
			if (c == '"')
				return builder.ToString();
			if (c != '\\')
			{
				builder.Append(c);
				continue;
			}
			char e = json[index++];
			switch (e)
			{
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				case 'u':
					builder.Append((char)Convert.ToInt32(json.Substring(index, 4), 16));
					index += 4;
					break;
				default: builder.Append(e); break;
			}
		}
	}

	static void EncodeValue(object value, StringBuilder builder)
	{
		if (value == null)
			builder.Append("null");
		else if (value is string)
			EncodeString((string)value, builder);
		else if (value is bool)
			builder.Append((bool)value ? "true" : "false");
		else if (value is IDictionary)
		{
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				if (!first) builder.Append(',');
				first = false;
				EncodeString(entry.Key.ToString(), builder);
				builder.Append(':');
				EncodeValue(entry.Value, builder);
			}
			builder.Append('}');
		}
		else if (value is IList)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in (IList)value)
			{
				if (!first) builder.Append(',');
				first = false;
				EncodeValue(item, builder);
			}
			builder.Append(']');
		}
		else if (value is IConvertible)
			builder.Append(Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
		else
			EncodeString(value.ToString(), builder);
	}

	static void EncodeString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ')
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					else
						builder.Append(c);
					break;
			}
		}
		builder.Append('"');
	}
}
