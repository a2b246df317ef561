/*
 * Tracks asset bundles by name in a single static, case-insensitive registry of descriptors. A
 * room's config lists bundle names per collection; DownloadStatic copies each missing bundle
 * folder from the content folder into the cache. LoadAssetBundleStatic loads a cached bundle and
 * counts its users, and UnLoadAssetBundleStatic counts them down until the last release unloads
 * it. Because descriptors are shared, every caller asking for a name, in any letter case, gets the
 * same object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Asset bundles: folders of views in the content folder, copied into the cache folder, loaded with AssetBundle.LoadFromFile.</summary>
	public class AssetBundleManager
	{
		/// <summary>A room's bundles by collection, from its "bundle_config" property.</summary>
		public class MasterBundleConfig
		{
			/// <summary>
			/// Maps a collection name to the names of the bundles it uses.
			/// </summary>
			public Dictionary<string, List<string>> Collections = new Dictionary<string, List<string>>();

			public static MasterBundleConfig CreateOrNull(Hashtable data)
			{
				if (data == null)
				{
					return null;
				}
				MasterBundleConfig config = new MasterBundleConfig();
				foreach (DictionaryEntry entry in data)
				{
					// Each value must be enumerable, or the cast throws; its items are turned into
					// strings, so numeric entries become names as well.
					config.Collections[entry.Key.ToString()] = ((IEnumerable)entry.Value).Cast<object>().Select(n => n.ToString()).ToList();
				}
				return config;
			}

			public IEnumerable<string> AllBundleNames
			{
				// Distinct means a bundle listed in two collections is checked and copied only
				// once.
				get { return Collections.Values.SelectMany(n => n).Distinct(); }
			}

			public List<BundleDescriptor> GetBundlesFromCollection(string collection)
			{
				List<string> names;
				return Collections.TryGetValue(collection, out names) ? names.Select(Descriptor).ToList() : new List<BundleDescriptor>();
			}

			public List<BundleDescriptor> GetBundlesFromCollectionWithName(string collection, string bundleName)
			{
				// Name matching ignores case, like the registry does.
				return GetBundlesFromCollection(collection).Where(b => string.Equals(b.Name, bundleName, StringComparison.OrdinalIgnoreCase)).ToList();
			}

			public bool IsDownloaded()
			{
				return AllBundleNames.All(IsBundleDownloaded);
			}
		}

		private static readonly Dictionary<string, BundleDescriptor> bundles = new Dictionary<string, BundleDescriptor>(StringComparer.OrdinalIgnoreCase);

		private static BundleDescriptor Descriptor(string name)
		{
			BundleDescriptor descriptor;
			if (!bundles.TryGetValue(name, out descriptor))
			{
				descriptor = new BundleDescriptor(name);
				bundles[name] = descriptor;
			}
			return descriptor;
		}

		private static string CachedPath(string name)
		{
			return Path.Combine(DownloadController.CacheFolder, name);
		}

		public static bool IsBundleDownloaded(string name)
		{
			// A bundle counts as downloaded as soon as its cache folder exists, whatever files the
			// folder holds.
			return Directory.Exists(CachedPath(name));
		}

		/// <summary>False when the content folder has no such bundle.</summary>
		public static bool DownloadBundle(string name)
		{
			string source = Path.Combine(DownloadController.ContentFolder, name);
			if (!Directory.Exists(source))
			{
				Debug.LogWarning("AssetBundleManager: no bundle " + name + " in the content folder");
				return false;
			}
			foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
			{
				string target = Path.Combine(CachedPath(name), Path.GetRelativePath(source, file));
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				// Overwriting lets an earlier, partial copy be replaced file by file.
				File.Copy(file, target, true);
			}
			return true;
		}

		/// <summary>One bundle per frame; onDone tells whether all are cached.</summary>
		public static IEnumerator DownloadStatic(MasterBundleConfig config, Action<bool> onDone)
		{
			bool ok = true;
			foreach (string name in config.AllBundleNames.Where(n => !IsBundleDownloaded(n)).ToList())
			{
				yield return null;
				ok &= DownloadBundle(name);
			}
			onDone(ok);
		}

		/// <summary>Shared by its users; download: fetch it first when missing.</summary>
		public static BundleDescriptor LoadAssetBundleStatic(string name, bool download)
		{
			BundleDescriptor descriptor = Descriptor(name);
			if (!descriptor.IsLoaded)
			{
				// The user count restarts at zero whenever the bundle is not loaded, so counts
				// from an earlier load carry no weight.
				descriptor.Users = 0;
			}
			if (!descriptor.IsLoaded && (IsBundleDownloaded(name) || (download && DownloadBundle(name))))
			{
				descriptor.Bundle = AssetBundle.LoadFromFile(CachedPath(name));
			}
			if (descriptor.IsLoaded)
			{
				descriptor.Users++;
			}
			return descriptor;
		}

		/// <summary>The last use unloads the bundle.</summary>
		public static void UnLoadAssetBundleStatic(BundleDescriptor descriptor, bool unloadAllLoadedObjects)
		{
			// The decrement happens before the test: Users 2 becomes 1 and the method returns,
			// while 1 becomes 0 and the bundle unloads; a descriptor that is not loaded is
			// ignored.
			if (descriptor == null || !descriptor.IsLoaded || --descriptor.Users > 0)
			{
				return;
			}
			descriptor.Bundle.Unload(unloadAllLoadedObjects);
			descriptor.Bundle = null;
		}
	}
}
