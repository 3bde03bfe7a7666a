// Stand-in for the Facebook SDK (Facebook.Unity): helpers on result dictionaries.
using System.Collections.Generic;
using System.Text.Json;

namespace Facebook.Unity
{
    public static class Utilities
    {
        public static string ToJson(IDictionary<string, object> dictionary)
        {
            return JsonSerializer.Serialize(dictionary);
        }
    }
}
