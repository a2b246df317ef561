// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; records feed posts in a public list
// that tests read, says each post on the console, and answers each call at once through its callback.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IShareResult : IResult { }

    public class FeedPost
    {
        public string LinkName, LinkDescription;
    }

    public static class FB
    {
        public static readonly List<FeedPost> PostedFeeds = new List<FeedPost>();

        public static bool IsInitialized { get; set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (callback != null) callback(result);
        }

        public static void FeedShare(string linkName = "", string linkDescription = "", FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (result.Error == null)
            {
                PostedFeeds.Add(new FeedPost { LinkName = linkName, LinkDescription = linkDescription });
                UnityEngine.Debug.Log("Facebook: posted \"" + linkName + "\"");
            }
            if (callback != null) callback(result);
        }

        private class Result : ILoginResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; }
        }
    }
}
