// Stand-in for the SimpleJSON parser: JSON text to a tree of nodes that are read by key or index
// and cast to strings or ints, and JSONClass objects that are filled by key and written back to
// JSON text. System.Text.Json does the parsing and the escaping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument document = JsonDocument.Parse(aJSON))
				return JSONNode.From(document.RootElement);
		}
	}

	/// <summary>
	/// A value: a string, number, true/false or null, or a missing one (what a key or index that is
	/// not there reads as: null as a string, 0 as an int). JSONClass and arrays derive from it.
	/// </summary>
	public class JSONNode
	{
		enum Kind { Missing, String, Literal }

		readonly Kind m_kind;
		/// <summary>A string's text, or a number's, true/false's or null's JSON text.</summary>
		readonly string m_value;

		protected internal JSONNode() : this(Kind.Missing, null) { }
		JSONNode(Kind kind, string value) { m_kind = kind; m_value = value; }

		public virtual JSONNode this[string aKey]
		{
			get { return new JSONNode(); }
			set { throw new InvalidOperationException("JSONNode: only an object has keys."); }
		}

		public virtual JSONNode this[int aIndex]
		{
			get { return new JSONNode(); }
		}

		public virtual int Count { get { return 0; } }

		/// <summary>The text of a string, number or true/false; null for null or a missing value.</summary>
		internal virtual string Value
		{
			get { return m_kind == Kind.String || (m_kind == Kind.Literal && m_value != "null") ? m_value : null; }
		}

		public int AsInt
		{
			get
			{
				string text = Value;
				int i;
				if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				double d;
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
				return 0;
			}
		}

		public static implicit operator JSONNode(string s)
		{
			return s == null ? new JSONNode(Kind.Literal, "null") : new JSONNode(Kind.String, s);
		}

		public static explicit operator string(JSONNode d)
		{
			return ReferenceEquals(d, null) ? null : d.Value;
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal virtual void Write(StringBuilder sb)
		{
			if (m_kind == Kind.String) WriteString(sb, m_value);
			else sb.Append(m_kind == Kind.Literal ? m_value : "null");
		}

		internal static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"').Append(JavaScriptEncoder.UnsafeRelaxedJsonEscaping.Encode(s)).Append('"');
		}

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JSONClass obj = new JSONClass();
					foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
					return obj;
				case JsonValueKind.Array:
					JSONArray array = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray()) array.m_items.Add(From(item));
					return array;
				case JsonValueKind.String:
					return new JSONNode(Kind.String, e.GetString());
				default:
					return new JSONNode(Kind.Literal, e.GetRawText());
			}
		}
	}

	/// <summary>A JSON object: its keys keep the order they were added in.</summary>
	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> m_items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = m_items.FindIndex(p => p.Key == aKey);
				return i >= 0 ? m_items[i].Value : new JSONNode();
			}
			set
			{
				int i = m_items.FindIndex(p => p.Key == aKey);
				if (i >= 0) m_items[i] = new KeyValuePair<string, JSONNode>(aKey, value);
				else m_items.Add(new KeyValuePair<string, JSONNode>(aKey, value));
			}
		}

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_items.Count ? m_items[aIndex].Value : new JSONNode(); }
		}

		public override int Count { get { return m_items.Count; } }
		internal override string Value { get { return ToString(); } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			for (int i = 0; i < m_items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				WriteString(sb, m_items[i].Key);
				sb.Append(':');
				WriteValue(sb, m_items[i].Value);
			}
			sb.Append('}');
		}

		internal static void WriteValue(StringBuilder sb, JSONNode node)
		{
			if (ReferenceEquals(node, null)) sb.Append("null");
			else node.Write(sb);
		}
	}

	/// <summary>A JSON array, as parsed.</summary>
	class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> m_items = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < m_items.Count ? m_items[aIndex] : new JSONNode(); }
		}

		public override int Count { get { return m_items.Count; } }
		internal override string Value { get { return ToString(); } }

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < m_items.Count; i++)
			{
				if (i > 0) sb.Append(',');
				JSONClass.WriteValue(sb, m_items[i]);
			}
			sb.Append(']');
		}
	}
}
