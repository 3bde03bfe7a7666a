// Stand-in for SimpleJSON: a JSON number value, held as a double.
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public class JSONNumber : JSONNode
    {
        /// <summary>
        /// Readonly here; SimpleJSON's JSONNumber lets Value and AsDouble change it.
        /// </summary>
        private readonly double data;

        public JSONNumber(double aData)
        {
            data = aData;
        }

        public override bool IsNumber
        {
            get { return true; }
        }

        internal override string Value
        {
            get { return data.ToString("R", CultureInfo.InvariantCulture); }
        }

        internal override double AsDouble
        {
            get { return data; }
        }

        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append(Value);
        }
    }
}
