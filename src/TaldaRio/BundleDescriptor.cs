/*
 * Wraps a named asset bundle and hands out prefabs only while the engine still lists that bundle
 * as loaded.
 */
using System.Linq;
using UnityEngine;

namespace TaldaRio
{
	public class BundleDescriptor
	{
		public string Name { get; private set; }
		public AssetBundle Bundle { get; internal set; }
		internal int Users;

		public BundleDescriptor(string name)
		{
			Name = name;
		}

		public string GetName()
		{
			return Name;
		}

		public bool IsLoaded
		{
			// A bundle unloaded elsewhere (e.g. an engine reboot) counts as not loaded.
			get { return Bundle != null && AssetBundle.GetAllLoadedAssetBundles().Contains(Bundle); }
		}

		public GameObject FindPrefab(string prefabName)
		{
			return IsLoaded ? Bundle.LoadAsset<GameObject>(prefabName) : null;
		}

		/// <summary>
		/// Lets `if (descriptor)` test for null and for loaded in one check.
		/// </summary>
		public static implicit operator bool(BundleDescriptor descriptor)
		{
			return descriptor != null && descriptor.IsLoaded;
		}
	}
}
