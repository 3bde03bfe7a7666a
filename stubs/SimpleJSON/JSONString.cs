// Stand-in for SimpleJSON: a JSON string value.
using System.Text;

namespace SimpleJSON
{
    public class JSONString : JSONNode
    {
        /// <summary>
        /// Readonly; SimpleJSON's JSONString lets Value change it.
        /// </summary>
        private readonly string data;

        public JSONString(string aData)
        {
            data = aData;
        }

        internal override string Value
        {
            get { return data; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            WriteString(sb, data);
        }
    }
}
