/*
 * Shares a feed link through the Facebook SDK, optionally after asking the user for publish
 * permission. Share errors are only logged.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace TaldaRio.FacebookSDK
{
	public static class FacebookController
	{
		public const string PUBLISH_PERMISSION = "publish_actions";

		public static void PostFeed(string name, string description)
		{
			if (!FB.IsInitialized)
			{
				FB.Init();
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
			// PostFeed runs only from the login callback, so nothing is posted if the login fails
			// or is cancelled.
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
