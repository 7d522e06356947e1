// Replacement for the SimpleJSON library: a JSON string, number, true, false or null; Value is its text.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		internal enum Kind
		{
			String,
			Number,
			Literal,
			Null
		}

		internal static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
		{
			Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
		};

		private readonly string m_Data;
		private readonly Kind m_Kind;

		internal JSONData(string aData, Kind aKind)
		{
			m_Data = aData;
			m_Kind = aKind;
		}

		/// <summary>A string's content, a number's text as written, "true"/"false"; "" for null.</summary>
		public override string Value
		{
			get { return m_Kind == Kind.Null ? string.Empty : m_Data; }
		}

		public override bool IsNumber
		{
			get { return m_Kind == Kind.Number; }
		}

		internal override bool IsNull
		{
			get { return m_Kind == Kind.Null; }
		}

		internal override void WriteJson(StringBuilder sb)
		{
			if (m_Kind == Kind.String)
			{
				WriteString(sb, m_Data);
			}
			else
			{
				sb.Append(m_Data);
			}
		}

		/// <summary>The value's text, without quotes.</summary>
		public override string ToString()
		{
			return Value;
		}
	}
}
