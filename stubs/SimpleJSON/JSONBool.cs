// Stand-in for SimpleJSON: a JSON true/false value.
using System.Text;

namespace SimpleJSON
{
    public class JSONBool : JSONNode
    {
        private readonly bool data;

        public JSONBool(bool aData)
        {
            data = aData;
        }

        internal override string Value
        {
            get { return data ? "true" : "false"; }
        }

        internal override double AsDouble
        {
            get { return data ? 1 : 0; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }
}
