using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace TaldaRio.FacebookSDK
{
	public static class FacebookController
	{
		public const string PUBLISH_PERMISSION = "publish_actions";

		/// <summary>Posts when the player already granted the publish permission.</summary>
		public static void PostFeed(string name, string description)
		{
			if (!FB.IsInitialized)
			{
				FB.Init();
			}
			AccessToken token = AccessToken.CurrentAccessToken;
			if (token == null || !new List<string>(token.Permissions).Contains(PUBLISH_PERMISSION))
			{
				Debug.Log("FacebookController: no publish permission, feed not posted");
				return;
			}
			FB.FeedShare(linkName: name, linkDescription: description, callback: result =>
			{
				if (!string.IsNullOrEmpty(result.Error))
				{
					Debug.LogWarning("FacebookController: feed failed " + result.Error);
				}
			});
		}

		public static void PostFeedWithPermission(string name, string description)
		{
			if (!FB.IsInitialized)
			{
				FB.Init();
			}
			FB.LogInWithPublishPermissions(new List<string> { PUBLISH_PERMISSION }, result =>
			{
				if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
				{
					PostFeed(name, description);
				}
			});
		}
	}
}
