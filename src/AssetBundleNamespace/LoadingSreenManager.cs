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

		/// <summary>show: loads the entered room's bundles under the screen and reports success (the screen stays until the next scene; on failure it goes). !show: takes it down.</summary>
		public void Show(bool show, Action<bool> onDone)
		{
			if (!show)
			{
				Hide();
				onDone(true);
				return;
			}
			if (screen == null)
			{
				// A scene object, so travelling to the next scene removes it.
				screen = new GameObject("LoadingScreen");
				screen.AddComponent<tk2dSprite>();
			}
			string image = Style != null ? (string.IsNullOrEmpty(Style.RemoteSpriteResource) ? Style.CollectionName : Style.RemoteSpriteResource) : null;
			screen.GetComponent<tk2dSprite>().SetSprite(image ?? "loading");
			StartCoroutine(LoadRoom(onDone));
		}

		private void Hide()
		{
			if (screen != null)
			{
				Destroy(screen);
			}
			screen = null;
		}

		private IEnumerator LoadRoom(Action<bool> onDone)
		{
			if (Style != null && !string.IsNullOrEmpty(Style.RemoteSpriteResource))
			{
				yield return GameController.GetInstance().DownloadController.Download(Style.RemoteSpriteResource,
					DownloadController.CacheType.VersionMem, (ok, path) => { });
			}

			string room = EnteredRoom();
			AssetBundleManager.MasterBundleConfig config = room != null ? LocoSlotsGameClient.GetRoomMasterBundle(room) : null;
			bool success = room != null;
			if (config != null)
			{
				yield return AssetBundleManager.DownloadStatic(config, ok => success = ok);
			}

			// The previous room's bundles are released; this room's stay loaded for its scene.
			foreach (BundleDescriptor held in heldBundles)
			{
				AssetBundleManager.UnLoadAssetBundleStatic(held, false);
			}
			heldBundles.Clear();
			if (success && config != null)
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
				Hide();
			}
			onDone(success);
		}

		// The room being entered: the joined one, else the listed room whose loading style is the one set
		// (LocoSlotsGameClient.GoToRoom sets the style just before Show).
		private string EnteredRoom()
		{
			LocoSlotsGameClient client = GameClient.Instance as LocoSlotsGameClient;
			if (client == null || client.GetRoomName() != null)
			{
				return client != null ? client.GetRoomName() : null;
			}
			foreach (LocoSlotsRoom room in client.ListRooms)
			{
				LoadingStyleConfig style = Hashable.CreateOrNull<LoadingStyleConfig>(LocoSlotsGameClient.GetRoomDict(room.RoomName, "style.loading", new Hashtable()));
				string remote = string.IsNullOrEmpty(style.CollectionName) && string.IsNullOrEmpty(style.RemoteSpriteResource)
					? string.Format("graphicsResources/mobile/locoslots/rooms/{0}/loading", room.RoomName) : style.RemoteSpriteResource;
				if (Style != null && style.CollectionName == Style.CollectionName && remote == Style.RemoteSpriteResource)
				{
					return room.RoomName;
				}
			}
			return null;
		}
	}
}
