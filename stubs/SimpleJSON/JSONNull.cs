// Stand-in for SimpleJSON: a JSON null, also what a missing key or index reads as (compares equal to null).
using System.Text;

namespace SimpleJSON
{
    public class JSONNull : JSONNode
    {
        internal override void WriteTo(StringBuilder sb)
        {
            sb.Append("null");
        }
    }
}
