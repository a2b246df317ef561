/*
 * Lobby button for one slot room. OnAwake caches child widgets, configures the remote room-name
 * sprite, and starts the button disabled. Init loads the room image, looks up the room's master
 * bundle and sets the touch handler. When the image callback fires, the stencil shader is
 * refreshed and CheckLocked decides whether the button is enabled or shows a level or locked
 * label. A touch goes straight to the room when its bundle is downloaded, and otherwise goes
 * through a download reminder first.
 */
using UnityEngine;
using TaldaRio;
using TaldaRio.Extensions;
using System;

public class WidgetLobbyRoom : TaldaRio.Button
{
	public delegate void OnFinishedDelegate(WidgetLobbyRoom room);
	/// <summary>
	/// Format string filled with the room name and passed to CheckReminderAndRun as the reminder
	/// key; for example, room X gives locoslots.downloadbundle.X.
	/// </summary>
	public const string ROOM_REMINDER_KEY = "locoslots.downloadbundle.{0}";

	private LocoSlotsGameClient locoSlotsGameClient;

	private tk2dTextMesh labelLevel;
	private tk2dSprite spriteLocked;
	private TaldaRio.RemoteSprite spriteRoomNameRemote;

	public LocoSlotsRoom Room;

	private float finalDuration;
	public OnFinishedDelegate OnFinished;

	private TaldaRio.AssetBundleManager.MasterBundleConfig masterBundle;

	protected override void OnAwake ()
	{
		base.OnAwake();

		locoSlotsGameClient = gameClient as LocoSlotsGameClient;

		labelLevel = GetChildLabel("LabelLevel");
		spriteLocked = GetChildSprite("SpriteLocked");
		spriteRoomNameRemote = this.GetComponent<TaldaRio.RemoteSprite>();
		spriteRoomNameRemote.CacheType = TaldaRio.DownloadController.CacheType.VersionMem;
		spriteRoomNameRemote.SpinnerScale = 2;
		ContainsEvenIfNotVisible = true;
		// The button starts disabled and is re-enabled only by CheckLocked, after the image
		// callback.
		Enable(false);
	}

	protected override void OnStart()
	{
		base.OnStart();
	}

	public bool IsRoomDownloaded(LocoSlotsRoom room)
	{
        // The answer comes from the master bundle stored by Init. It is false before Init, or when
        // the lookup returned null.
        return (masterBundle != null) ? masterBundle.IsDownloaded() : false;
	}

	public void Init(LocoSlotsLobbyScene lobbyScene, LocoSlotsRoom room)
	{
		this.Room = room;

		// The callback ignores success, so the stencil refresh and lock check run even when the
		// image download fails.
		spriteRoomNameRemote.SetSprite(Room.RoomImageResource, (bool success) =>
                                       {
			OnResourceDownloaded();
		});

		// Stored for IsRoomDownloaded, which the touch handler checks on every touch rather than
		// once here.
		masterBundle = LocoSlotsGameClient.GetRoomMasterBundle(room.RoomName);

		OnTouched = delegate(Button obj)
		{
			if (IsRoomDownloaded(room))
			{
				locoSlotsGameClient.GoToRoom(room, true, null);
			}
			else
			{
                // When the bundle is not downloaded, the localized reminder text, built with the
                // localized room name, is handed to CheckReminderAndRun together with the per-room
                // key and the title. GoToRoom is passed as the action to run.
                CheckReminderAndRun(
                    Locales.Instance.Get("LocoSlotsLobbyScene.DownloadReminder",
				                         TaldaRio.Locales.Instance.Get(string.Format("LocoSlots.Rooms.{0}", room.RoomName))),
                    string.Format(ROOM_REMINDER_KEY, room.RoomName),
                    () =>
                    {
					    locoSlotsGameClient.GoToRoom(room, true, null);
				    },
                    Locales.Instance.Get("LocoSlotsLobbyScene.DownloadReminderTitle"), null);
			}
		};
	}

	void OnResourceDownloaded()
	{
		RefreshStencil();
		CheckLocked();
	}

	void RefreshStencil()
	{
        GameObject spriteObject = GetChildGameObject("RenderSprite");
		if (spriteObject != null)
		{
			// The RenderSprite child gets a StencilContent and a CustomShader if it lacks them,
			// then takes this button's shader. This button must itself carry a CustomShader.
			TaldaRio.UI.Shaders.StencilContent stencilContent = spriteObject.GetOrAddComponent<TaldaRio.UI.Shaders.StencilContent>();
			CustomShader cs = spriteObject.GetOrAddComponent<CustomShader>();
			CustomShader myCs = this.GetComponent<CustomShader>();
			cs.Shader = myCs.Shader;
			stencilContent.RefreshCustomParams();
		}
	}

	void CheckLocked()
	{
		// The button is disabled first. Only the joinable path below enables it again.
		Enable(false);
		
		// Fake rooms stay disabled but are drawn white with no label. Real rooms must be active,
		// must have the player's level at or above Room.Level, and must allow joining. For
		// example, a level 5 player on a level 8 room sees the level 8 label.
		if (Room.Type != LocoSlotsRoom.RoomType.Fake)
		{
			if (Room.Active)
			{
				if (gameClient.Player.UserVariables.Level >= Room.Level)
				{
					if (Room.CanJoin)
					{
						Enable(true);
						labelLevel.SetActive(false);
					}
					else
					{
						RoomLocked();
					}
				}
				else
				{
					RoomLocked(Room.Level);
				}
			}
			else
			{
				RoomLocked();
			}
		}
		else
		{
			SetColor(Color.white);
			labelLevel.SetActive(false);
		}
	}
	
	void RoomLocked(int level = 0)
	{
		labelLevel.SetActive(true);

		// The default level 0 shows the generic locked text. A positive level shows the level
		// requirement instead.
		if (level > 0)
		{
			labelLevel.text = TaldaRio.Locales.GetInstance().Get("LobbyScene.RoomLevel", new object[]{level});
		}
		else
		{
			labelLevel.text = TaldaRio.Locales.GetInstance().Get("LobbyScene.RoomLocked");
		}
		
		// The label must carry a StencilContent component, whose params are refreshed after the
		// text changes.
		labelLevel.GetComponent<TaldaRio.UI.Shaders.StencilContent>().RefreshCustomParams();
	}

	public override void Enable(bool enable)
	{
		base.Enable(enable);
		// A disabled button is tinted grey-blue (0.35, 0.49, 0.65). The lock sprite is set back to
		// white in both cases, after SetColor runs.
		SetColor(enable ? Color.white : new Color(0.35f, 0.49f, 0.65f));
		spriteLocked.color = Color.white;
	}
}
