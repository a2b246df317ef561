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
        public string LinkName;
    }

    public static class FB
    {
        public static readonly List<FeedPost> PostedFeeds = new List<FeedPost>();

        public static bool IsInitialized { get; set; }

        public static void Init()
        {
            IsInitialized = true;
        }

        // The game inits before each call, so every call succeeds.
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            callback(new Result());
        }

        public static void FeedShare(string linkName, string linkDescription, FacebookDelegate<IShareResult> callback)
        {
            PostedFeeds.Add(new FeedPost { LinkName = linkName });
            UnityEngine.Debug.Log("Facebook: posted \"" + linkName + "\"");
            callback(new Result());
        }

        private class Result : ILoginResult, IShareResult
        {
            public string Error { get; }
            public bool Cancelled { get; }
        }
    }
}
