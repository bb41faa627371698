// Stand-in for LitJson (not LitJson): a JSON object that keeps its members in order and writes them as JSON.
using System.Collections.Generic;
using System.Text;

namespace LitJson
{
    public class JsonData
    {
        readonly List<KeyValuePair<string, object>> members = new List<KeyValuePair<string, object>>();

        public object this[string key]
        {
            // A missing key gives null in this stub, while LitJson's JsonData indexer throws
            // KeyNotFoundException.
            get { return members.Find(m => m.Key == key).Value; }
            set
            {
                int i = members.FindIndex(m => m.Key == key);
                if (i >= 0) members[i] = new KeyValuePair<string, object>(key, value);
                else members.Add(new KeyValuePair<string, object>(key, value));
            }
        }

        public string ToJson()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, object> m in members)
            {
                if (sb.Length > 1) sb.Append(',');
                Quote(sb, m.Key);
                sb.Append(':');
                if (m.Value is string s) Quote(sb, s);
                else if (m.Value is bool b) sb.Append(b ? "true" : "false");
                else if (m.Value is JsonData d) sb.Append(d.ToJson());
                else if (m.Value == null) sb.Append("null");
                else sb.Append(System.Convert.ToString(m.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            return sb.Append('}').ToString();
        }

        static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                if (c == '"' || c == '\\') sb.Append('\\').Append(c);
                else if (c < 0x20) sb.AppendFormat("\\u{0:x4}", (int)c);
                else sb.Append(c);
            }
            sb.Append('"');
        }

        public override string ToString() { return ToJson(); }
    }
}
