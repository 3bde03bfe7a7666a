// Stand-in for SimpleJSON: a JSON object keeping its keys in insertion order.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONObject : JSONNode
    {
        private readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                // A missing key gives a new JSONNull, where SimpleJSON returns a lazy creator that
                // adds the key once something is assigned to it.
                return i >= 0 ? items[i].Value : new JSONNull();
            }
        }

        public override JSONNode this[int aIndex]
        {
            // An out-of-range index gives a JSONNull, where SimpleJSON returns null.
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : new JSONNull(); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        // Adding an existing key replaces its value.
        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem is null)
            {
                aItem = new JSONNull();
            }
            int i = IndexOf(aKey);
            if (i >= 0)
            {
                items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
            }
            else
            {
                items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
            }
        }

        private int IndexOf(string aKey)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].Key == aKey)
                {
                    return i;
                }
            }
            return -1;
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('{');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                WriteString(sb, items[i].Key);
                sb.Append(':');
                items[i].Value.WriteTo(sb);
            }
            sb.Append('}');
        }
    }
}
