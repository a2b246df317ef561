using System;
using System.Collections;
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Webservices;
using UnityEngine;

namespace AssetBundleNamespace
{
	/// <summary>Screen shown while a room's bundles are fetched and loaded before entering it.</summary>
	public class LoadingSreenManager : MonoBehaviour
	{
		private static LoadingSreenManager instance;

		public static LoadingSreenManager Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject go = new GameObject("LoadingSreenManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<LoadingSreenManager>();
				}
				return instance;
			}
		}

		public LoadingStyleConfig Style { get; private set; }

		private GameObject screen;
		private readonly List<BundleDescriptor> heldBundles = new List<BundleDescriptor>();

		public void SetLoadingScreen(LoadingStyleConfig style)
		{
			Style = style;
		}

		/// <summary>Loads the entered room's bundles under the screen and reports success (the screen stays until the next scene; on failure it goes).</summary>
		public void Show(bool show, Action<bool> onDone)
		{
			if (screen == null)
			{
				// A scene object, so travelling to the next scene removes it.
				screen = new GameObject("LoadingScreen");
				screen.AddComponent<tk2dSprite>();
			}
			screen.GetComponent<tk2dSprite>().SetSprite(Style.RemoteSpriteResource);
			StartCoroutine(LoadRoom(onDone));
		}

		private IEnumerator LoadRoom(Action<bool> onDone)
		{
			string room = EnteredRoom();
			AssetBundleManager.MasterBundleConfig config = LocoSlotsGameClient.GetRoomMasterBundle(room);
			bool success = true;
			yield return AssetBundleManager.DownloadStatic(config, ok => success = ok);

			// The previous room's bundles are released; this room's stay loaded for its scene.
			foreach (BundleDescriptor held in heldBundles)
			{
				AssetBundleManager.UnLoadAssetBundleStatic(held, false);
			}
			heldBundles.Clear();
			if (success)
			{
				foreach (string name in config.AllBundleNames)
				{
					BundleDescriptor bundle = AssetBundleManager.LoadAssetBundleStatic(name, false);
					success &= bundle;
					if (bundle)
					{
						heldBundles.Add(bundle);
					}
				}
			}
			if (!success)
			{
				Debug.LogWarning("LoadingSreenManager: failed to load the bundles of room " + room);
				Destroy(screen);
				screen = null;
			}
			onDone(success);
		}

		// The room being entered: the listed room whose loading style is the one set
		// (LocoSlotsGameClient.GoToRoom sets the style just before Show).
		private string EnteredRoom()
		{
			LocoSlotsGameClient client = GameClient.Instance as LocoSlotsGameClient;
			foreach (LocoSlotsRoom room in client.ListRooms)
			{
				LoadingStyleConfig style = Hashable.CreateOrNull<LoadingStyleConfig>(LocoSlotsGameClient.GetRoomDict(room.RoomName, "style.loading", new Hashtable()));
				if (style.RemoteSpriteResource == Style.RemoteSpriteResource)
				{
					return room.RoomName;
				}
			}
			return null;
		}
	}
}
