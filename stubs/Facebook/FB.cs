// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; records feed posts and permission
// requests in public lists that tests read, and answers each call at once through its callback.
using System.Collections.Generic;
using System.Linq;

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

    public class AccessToken
    {
        public AccessToken(IEnumerable<string> permissions)
        {
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public class FeedPost
    {
        public string LinkName, LinkDescription;
    }

    public static class FB
    {
        public static readonly List<FeedPost> PostedFeeds = new List<FeedPost>();
        public static readonly List<string> RequestedPermissions = new List<string>();

        public static bool IsInitialized { get; set; }

        // Setting true logs in with no permissions granted yet; false logs out.
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
            set { AccessToken.CurrentAccessToken = value ? new AccessToken(new string[0]) : null; }
        }

        public static void Init()
        {
            IsInitialized = true;
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> asked = (permissions ?? new string[0]).ToList();
            RequestedPermissions.AddRange(asked);
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (result.Error == null)
            {
                var had = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
                AccessToken.CurrentAccessToken = new AccessToken(had.Union(asked));
            }
            if (callback != null) callback(result);
        }

        public static void FeedShare(string linkName = "", string linkDescription = "", FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (result.Error == null) PostedFeeds.Add(new FeedPost { LinkName = linkName, LinkDescription = linkDescription });
            if (callback != null) callback(result);
        }

        private class Result : ILoginResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; }
        }
    }
}
