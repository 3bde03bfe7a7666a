// Stand-in for SimpleJSON: the JSON entry point, parsing with System.Text.Json.
namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
