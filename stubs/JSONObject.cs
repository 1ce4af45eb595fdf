// Stand-in for JSONObject (the JSON library the saves use): parses any JSON text and prints it back.
// Objects keep their values in list with the names in keys; numbers are floats in n and print without ".0" when whole.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	public bool b;

	public JSONObject () { }
	public JSONObject (Type t) { type = t; }
	public JSONObject (float f) { type = Type.NUMBER; n = f; }
	public JSONObject (bool v) { type = Type.BOOL; b = v; }

	// Empty text gives a NULL object.
	public JSONObject (string json)
	{
		if (string.IsNullOrEmpty(json)) return;
		int i = 0;
		JSONObject o = Read(json, ref i);
		type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; b = o.b;
	}

	public bool HasField (string name) { return keys.Contains(name); }

	public JSONObject GetField (string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public JSONObject GetField (string name, JSONObject defaultValue) { return GetField(name) ?? defaultValue; }

	public string GetStringField (string name)
	{
		JSONObject o = GetField(name);
		return o == null ? null : o.str;
	}

	public void AddField (string name, string val) { AddField(name, new JSONObject { type = Type.STRING, str = val }); }
	public void AddField (string name, int val) { AddField(name, new JSONObject((float)val)); }
	public void AddField (string name, float val) { AddField(name, new JSONObject(val)); }
	public void AddField (string name, bool val) { AddField(name, new JSONObject(val)); }

	// A name already present gets the new value.
	public void AddField (string name, JSONObject obj)
	{
		if (type == Type.NULL) type = Type.OBJECT;
		// Replacing the value differs from the JSONObject library, whose AddField appends a second
		// entry under the same key.
		int i = keys.IndexOf(name);
		if (i >= 0) { list[i] = obj ?? new JSONObject(); return; }
		keys.Add(name);
		list.Add(obj ?? new JSONObject());
	}

	public void Add (JSONObject obj)
	{
		if (type == Type.NULL) type = Type.ARRAY;
		list.Add(obj);
	}

	public string print ()
	{
		StringBuilder sb = new StringBuilder();
		Print(sb);
		return sb.ToString();
	}

	public override string ToString () { return print(); }

	void Print (StringBuilder sb)
	{
		switch (type)
		{
			case Type.STRING: Quote(sb, str ?? ""); break;
			case Type.NUMBER:
				if (n == Math.Floor(n) && Math.Abs(n) < 1e15f) sb.Append(((long)n).ToString(CultureInfo.InvariantCulture));
				else sb.Append(n.ToString("R", CultureInfo.InvariantCulture));
				break;
			case Type.BOOL: sb.Append(b ? "true" : "false"); break;
			case Type.OBJECT:
			case Type.ARRAY:
				sb.Append(type == Type.OBJECT ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) sb.Append(',');
					if (type == Type.OBJECT) { Quote(sb, keys[i]); sb.Append(':'); }
					list[i].Print(sb);
				}
				sb.Append(type == Type.OBJECT ? '}' : ']');
				break;
			default: sb.Append("null"); break;
		}
	}

	static void Quote (StringBuilder sb, string s)
	{
		sb.Append('"');
		foreach (char c in s)
		{
			switch (c)
			{
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}

	static void Skip (string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

	static JSONObject Read (string s, ref int i)
	{
		Skip(s, ref i);
		JSONObject o = new JSONObject();
		char c = s[i];
		if (c == '{' || c == '[')
		{
			o.type = (c == '{') ? Type.OBJECT : Type.ARRAY;
			i++;
			for (Skip(s, ref i); s[i] != '}' && s[i] != ']'; Skip(s, ref i))
			{
				if (o.type == Type.OBJECT)
				{
					o.keys.Add(ReadString(s, ref i));
					Skip(s, ref i);
					i++; // ':'
				}
				o.list.Add(Read(s, ref i));
				Skip(s, ref i);
				if (s[i] == ',') i++;
			}
			i++;
		}
		else if (c == '"') { o.type = Type.STRING; o.str = ReadString(s, ref i); }
		else if (c == 't' || c == 'f') { o.type = Type.BOOL; o.b = (c == 't'); i += o.b ? 4 : 5; }
		else if (c == 'n') i += 4;
		else
		{
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			o.type = Type.NUMBER;
			o.n = float.Parse(s.Substring(start, i - start), CultureInfo.InvariantCulture);
		}
		return o;
	}

	static string ReadString (string s, ref int i)
	{
		StringBuilder sb = new StringBuilder();
		for (i++; s[i] != '"'; i++)
		{
			if (s[i] != '\\') { sb.Append(s[i]); continue; }
			char e = s[++i];
			switch (e)
			{
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
				default: sb.Append(e); break;
			}
		}
		i++;
		return sb.ToString();
	}
}
