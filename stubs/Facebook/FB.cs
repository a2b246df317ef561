// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no network; records feed posts and permission
// requests in public lists that tests read, and answers each call at once through its callback.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }

    public interface IShareResult : IResult { string PostId { get; } }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; set; }
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    public class FeedPost
    {
        public string ToId, LinkName, LinkCaption, LinkDescription;
        public Uri Link, Picture;
    }

    public static class FB
    {
        public static readonly List<FeedPost> PostedFeeds = new List<FeedPost>();
        public static readonly List<string> RequestedPermissions = new List<string>();
        // Whether the (simulated) player grants the permissions a login asks for.
        public static bool GrantPermissions = true;

        public static bool IsInitialized { get; set; }

        // Setting true logs in with no permissions granted yet; false logs out.
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
            set { AccessToken.CurrentAccessToken = value ? new AccessToken("stand-in-token", "me", new string[0]) : null; }
        }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            List<string> asked = (permissions ?? new string[0]).ToList();
            RequestedPermissions.AddRange(asked);
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called", Cancelled = IsInitialized && !GrantPermissions };
            if (result.Error == null && GrantPermissions)
            {
                var had = IsLoggedIn ? AccessToken.CurrentAccessToken.Permissions : new string[0];
                AccessToken.CurrentAccessToken = new AccessToken("stand-in-token", "me", had.Union(asked));
                result.AccessToken = AccessToken.CurrentAccessToken;
            }
            if (callback != null) callback(result);
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            var result = new Result { Error = IsInitialized ? null : "FB.Init has not been called" };
            if (result.Error == null)
            {
                PostedFeeds.Add(new FeedPost { ToId = toId, Link = link, LinkName = linkName, LinkCaption = linkCaption, LinkDescription = linkDescription, Picture = picture });
                result.PostId = "post_" + PostedFeeds.Count;
            }
            if (callback != null) callback(result);
        }

        private class Result : ILoginResult, IShareResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
            public AccessToken AccessToken { get; set; }
            public string PostId { get; set; }
        }
    }
}
