/*
 * Looks resources up by name in a content folder under streaming assets and remembers, per
 * resource, the write time of the file it found. IsCached holds when such a record exists and is
 * not older than the current file, or when that file is gone. Download is a coroutine that waits
 * one frame, records the file and reports whether one was found. PreloadImages runs Download once
 * for each distinct uncached name, one after another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Fetches remote resources from the content folder, remembered for the session; a resource fetches again when the content is newer.</summary>
	public class DownloadController : MonoBehaviour
	{
		public enum CacheType
		{
			VersionMem
		}

		private readonly Dictionary<string, DateTime> memory = new Dictionary<string, DateTime>();

		public static string ContentFolder
		{
			get { return Path.Combine(Application.streamingAssetsPath, GameController.GetSetting("content_folder", "Content")); }
		}

		public static string CacheFolder
		{
			get { return Path.Combine(Application.persistentDataPath, GameController.GetSetting("cache_folder", "Cache")); }
		}

		// A resource is named without extension, e.g. "graphicsResources/rooms/room1/cover".
		private static string FindFile(string folder, string resource)
		{
			string path = Path.Combine(folder, resource);
			if (File.Exists(path))
			{
				return path;
			}
			string dir = Path.GetDirectoryName(path);
			// An exact path wins; otherwise the first file in that directory named as the resource
			// plus any extension, e.g. cover.png for ".../cover"; null when neither exists.
			return Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
		}

		public bool IsCached(string resource)
		{
			string source = FindFile(ContentFolder, resource);
			DateTime stamp;
			// A newer file on disk makes the record stale, so the resource is fetched again.
			return memory.TryGetValue(resource, out stamp) && (source == null || stamp >= File.GetLastWriteTimeUtc(source));
		}

		/// <summary>onDone gets success.</summary>
		public IEnumerator Download(string resource, Action<bool> onDone)
		{
			// The one-frame wait means onDone runs only after the caller's first step of the
			// coroutine, never inside the call that starts it.
			yield return null;
			string local = string.IsNullOrEmpty(resource) ? null : FindFile(ContentFolder, resource);
			if (local != null)
			{
				memory[resource] = File.GetLastWriteTimeUtc(local);
			}
			else
			{
				Debug.LogWarning("DownloadController: resource not found " + resource);
			}
			onDone(local != null);
		}

		/// <summary>onCount first gets how many need it.</summary>
		public IEnumerator PreloadImages(List<string> images, Action<int> onCount = null)
		{
			// Distinct after filtering, so a name listed twice is fetched once and counted once.
			List<string> missing = images.Where(i => !IsCached(i)).Distinct().ToList();
			if (onCount != null)
			{
				onCount(missing.Count);
			}
			foreach (string image in missing)
			{
				// The callback ignores success; a missing file is only logged by Download.
				yield return Download(image, ok => { });
			}
		}
	}
}
