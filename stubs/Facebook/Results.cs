// Stand-in for the Facebook SDK (Facebook.Unity): the results handed to login and Graph API callbacks.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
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
    }
}
