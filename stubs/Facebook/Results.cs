// Stand-in for the Facebook SDK (Facebook.Unity): the results handed to login and Graph API callbacks, with their error.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }

        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    internal class Result : ILoginResult, IGraphResult
    {
        internal Result(IDictionary<string, object> resultDictionary)
        {
            ResultDictionary = resultDictionary;
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        // The message of a Graph API style {"error": {"message": ...}} answer, else null.
        public string Error
        {
            get
            {
                object error;
                return ResultDictionary.TryGetValue("error", out error) ? ((IDictionary<string, object>)error)["message"].ToString() : null;
            }
        }
    }
}
