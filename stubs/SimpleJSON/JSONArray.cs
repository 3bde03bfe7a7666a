// Stand-in for SimpleJSON: a JSON array.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> items = new List<JSONNode>();

        /// <summary>
        /// Read-only here, unlike SimpleJSON, where assigning through the index replaces an item,
        /// or appends one when the index is out of range.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONNull(); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        // The key is ignored: items are appended.
        public override void Add(string aKey, JSONNode aItem)
        {
            items.Add(aItem is null ? new JSONNull() : aItem);
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                items[i].WriteTo(sb);
            }
            sb.Append(']');
        }
    }
}
