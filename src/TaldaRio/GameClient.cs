/*
 * Keeps one SmartFox connection for the game and turns its events into scene changes and handler
 * calls. Awake creates the client and routes seven event types to OnSmartFoxEvent. Start
 * subscribes the built-in commands and connects, and each Update lets the client deliver its
 * queued events. A successful connection sends a login; the login answer sets TimeOffset and
 * Player and opens the lobby scene, and joining a game room opens the game scene. Extension
 * responses are looked up by command name in the subscription table kept by Subscribe and
 * Unsubscribe, and every handler for that name gets the same ServerCommand.
 */
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Connection to the game server: login, the player, requests and the dispatch of answers to subscribed handlers.</summary>
	public abstract partial class GameClient : MonoBehaviour
	{
		/// <summary>
		/// These names are used both to send requests and as keys when subscribing to extension
		/// responses.
		/// </summary>
		public const string CMD_CURRENCY_PACKS = "store.currencyPacks";
		public const string CMD_PURCHASE = "store.purchase";
		public const string CMD_DAILY_BONUS = "lobby.dailybonus";
		public const string CMD_DAILY_BONUS_COLLECT = "lobby.dailybonusCollect";
		/// <summary>
		/// PlayerPrefs key holding the login name; OnConnection falls back to Player when it is not
		/// set.
		/// </summary>
		public const string PREF_PLAYER_NAME = "player.name";

		/// <summary>
		/// Awake sets this to the newest client, and OnDestroy clears it only if it still points at
		/// the destroyed one.
		/// </summary>
		public static GameClient Instance { get; private set; }

		public SmartFox smartfox;
		/// <summary>
		/// Null until the login answer arrives; OnLogin builds it from this connection's SmartFox
		/// user.
		/// </summary>
		public Player Player { get; private set; }
		/// <summary>Local clock minus server clock, in milliseconds.</summary>
		public long TimeOffset { get; private set; }
		public bool dailyBonusShowed;
		public bool welcomeShowed;
		public IShouter Shouter { get; private set; }
		public IAnimationManager AnimManager { get; private set; }

		/// <summary>
		/// Pairs a handler with the object that subscribed it, so Unsubscribe can remove all of one
		/// owner's handlers at once.
		/// </summary>
		private class Subscription
		{
			public object Owner;
			public Action<ServerCommand> Handler;
		}

		/// <summary>
		/// Maps a command name to its handlers in subscription order; a name keeps its list,
		/// possibly empty, after its handlers are removed.
		/// </summary>
		private readonly Dictionary<string, List<Subscription>> subscriptions = new Dictionary<string, List<Subscription>>();

		protected virtual void Awake()
		{
			Instance = this;
			// Listeners are added in Awake, so the connection opened in Start already has them.
			smartfox = new SmartFox();
			foreach (string type in new[] { SFSEvent.CONNECTION, SFSEvent.LOGIN, SFSEvent.LOGIN_ERROR,
				SFSEvent.ROOM_JOIN, SFSEvent.ROOM_JOIN_ERROR, SFSEvent.USER_VARIABLES_UPDATE, SFSEvent.EXTENSION_RESPONSE })
			{
				// All seven event types share one listener, which switches on the event type.
				smartfox.AddEventListener(type, OnSmartFoxEvent);
			}
		}

		protected virtual void Start()
		{
			// Shouter and AnimManager exist before any command is subscribed or the connection is
			// opened.
			Shouter = SpawnShouter();
			AnimManager = SpawnAnimationManager();
			RegisterServerCommands();
			// With no server_host setting, null is passed as the host; the port falls back to
			// 9933.
			smartfox.Connect(GameController.GetSetting<string>("server_host", null),
				GameController.GetSetting("server_port", 9933));
		}

		protected virtual void Update()
		{
			// Events queued by the SmartFox client are delivered to OnSmartFoxEvent during this
			// call, so every handler runs inside Unity's Update on the main thread.
			smartfox.ProcessEvents();
		}

		protected virtual void OnDestroy()
		{
			// The guard keeps a newer client registered when an older one is destroyed after it.
			if (Instance == this)
			{
				Instance = null;
			}
			// Listeners are removed first, so events raised by the disconnect reach no handler of
			// this object.
			smartfox.RemoveAllEventListeners();
			smartfox.Disconnect();
		}

		/// <summary>Games add their handlers after calling this.</summary>
		public virtual void RegisterServerCommands()
		{
			// Subscribed with this as owner; the purchase and daily-bonus answers forward only
			// their params, to the store controller and to the player's user variables.
			Subscribe(this, CMD_ADMIN_COMMAND, OnAdminCommand);
			Subscribe(this, CMD_PURCHASE, c => StoreController.Instance.OnServerPurchase(c.Params));
			// Needs Player, which exists only after login.
			Subscribe(this, CMD_DAILY_BONUS_COLLECT, c => Player.UserVariables.OnCoinsAnswer(c.Params));
		}

		#region Dispatch

		/// <summary>
		/// Adds without checking for duplicates, so a handler subscribed twice runs twice per
		/// response.
		/// </summary>
		public void Subscribe(object owner, string command, Action<ServerCommand> handler)
		{
			List<Subscription> list;
			if (!subscriptions.TryGetValue(command, out list))
			{
				list = new List<Subscription>();
				subscriptions[command] = list;
			}
			list.Add(new Subscription { Owner = owner, Handler = handler });
		}

		/// <summary>
		/// Removes the owner's handlers from every command in one pass; Node calls this with itself
		/// when it is destroyed.
		/// </summary>
		public void Unsubscribe(object owner)
		{
			foreach (List<Subscription> list in subscriptions.Values)
			{
				list.RemoveAll(s => s.Owner == owner);
			}
		}

		// Extension responses go to the handlers of their "cmd".
		private void OnSmartFoxEvent(BaseEvent evt)
		{
			// EXTENSION_RESPONSE has no case here and is dispatched after the switch.
			switch (evt.Type)
			{
				case SFSEvent.CONNECTION: OnConnection(evt); break;
				case SFSEvent.LOGIN: OnLogin(evt); break;
				case SFSEvent.LOGIN_ERROR:
				// Both errors are only logged; no retry or scene change follows.
				case SFSEvent.ROOM_JOIN_ERROR: Debug.LogError("GameClient: " + evt.Type + " " + Param(evt, "errorMessage")); break;
				case SFSEvent.ROOM_JOIN: OnRoomJoin((Room)Param(evt, "room")); break;
				case SFSEvent.USER_VARIABLES_UPDATE:
					// Only updates to this connection's own user refresh the player, and only
					// after login has created Player.
					if (Player != null && Param(evt, "user") == smartfox.MySelf)
					{
						Player.Refresh();
					}
					break;
			}

			if (evt.Type == SFSEvent.EXTENSION_RESPONSE)
			{
				// A params value that is not an ISFSObject reaches the handlers as null.
				Dispatch((string)Param(evt, "cmd"), evt, Param(evt, "params") as ISFSObject);
			}
		}

		private void Dispatch(string command, BaseEvent evt, ISFSObject parameters)
		{
			List<Subscription> list;
			// A response whose command has no list is dropped without error.
			if (!subscriptions.TryGetValue(command, out list))
			{
				return;
			}
			// One ServerCommand is built per response and shared by all its handlers.
			ServerCommand serverCommand = new ServerCommand(evt, parameters);
			// Iterates a copy, so handlers may subscribe or unsubscribe during dispatch. The
			// Contains check skips a handler removed earlier in the same pass, and handlers added
			// now first run on the next response.
			foreach (Subscription s in list.ToArray())
			{
				if (list.Contains(s))
				{
					s.Handler(serverCommand);
				}
			}
		}

		/// <summary>
		/// A missing key yields null instead of an exception.
		/// </summary>
		private static object Param(BaseEvent evt, string key)
		{
			object value;
			return evt.Params.TryGetValue(key, out value) ? value : null;
		}

		#endregion

		#region Connection

		private void OnConnection(BaseEvent evt)
		{
			if (!(bool)Param(evt, "success"))
			{
				Debug.LogError("GameClient: connection failed " + Param(evt, "errorMessage"));
				return;
			}
			// Logs in with the stored name, an empty password, the zone setting (LocoSlots by
			// default) and an empty parameter object.
			smartfox.Send(new LoginRequest(PlayerPrefs.GetString(PREF_PLAYER_NAME, "Player"), "",
				GameController.GetSetting("zone", "LocoSlots"), SFSObject.NewInstance()));
		}

		private void OnLogin(BaseEvent evt)
		{
			ISFSObject data = Param(evt, "data") as ISFSObject;
			// Local clock minus server clock: a local 1,000,500 ms and a server 1,000,000 ms give
			// 500, so subtracting TimeOffset from a local time gives server time.
			TimeOffset = TimeUtils.CurrentTimeMillis() - data.GetLong("serverTime");
			Player = new Player(smartfox.MySelf, this);
			// The lobby scene defaults to LobbyScene.
			TravelTo(GameController.GetSetting("lobby_scene", "LobbyScene"));
		}

		private void OnRoomJoin(Room room)
		{
			// Only game rooms change scene; joining any other room leaves the current scene.
			if (room.IsGame)
			{
				TravelTo(GameController.GetSetting("game_scene", "LocoSlotsGameScene"));
			}
		}

		private static void TravelTo(string sceneName)
		{
			// Goes through the current Scene when one is registered with GameController; before
			// that, for example at boot, Unity loads the scene directly.
			Scene scene = GameController.GetCurrentScene();
			if (scene)
			{
				scene.TravelToScene(sceneName);
			}
			else
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName);
			}
		}

		public void LeaveRoom()
		{
			// Does nothing when no room has been joined.
			if (smartfox.LastJoinedRoom != null)
			{
				smartfox.Send(new LeaveRoomRequest(smartfox.LastJoinedRoom));
			}
		}

		#endregion

		#region Requests and room

		public ExtensionRequest CreateExtensionRequest(string command, ISFSObject data, Room room = null)
		{
			return new ExtensionRequest(command, data, room);
		}

		public string GetRoomName()
		{
			return smartfox.LastJoinedRoom != null ? smartfox.LastJoinedRoom.Name : null;
		}

		public ISFSObject GetGameRoomVariables(string key)
		{
			Room room = smartfox.LastJoinedRoom;
			// Returns null when no room has been joined or the room lacks the variable.
			RoomVariable variable = room != null ? room.GetVariable(key) : null;
			return variable != null ? variable.GetSFSObjectValue() : null;
		}

		public long GetPlayerTalsavikId()
		{
			// Needs Player, so it is valid only after login.
			return Player.UserVariables.TalsavikId;
		}

		public void RequestCurrencyPacks(CurrencyType type)
		{
			SFSObject data = SFSObject.NewInstance();
			// The currency enum travels as its int value under the key currency.
			data.PutInt("currency", (int)type);
			smartfox.Send(CreateExtensionRequest(CMD_CURRENCY_PACKS, data));
		}

		public void RequestDailyBonus()
		{
			smartfox.Send(CreateExtensionRequest(CMD_DAILY_BONUS, SFSObject.NewInstance()));
		}

		#endregion

		#region Game specific

		/// <summary>
		/// Game-specific switches and factories; each concrete client answers these for its own
		/// game.
		/// </summary>
		protected abstract bool FeaturesLobbyChat();

		public abstract bool LobbyHasEnvInfo();

		public abstract bool FeaturesFriends();

		public abstract void RequestCreateGame();

		public abstract void RequestPlayNow(string preferedMode = "", int? players = null, bool? pairs = null);

		public abstract void OpenPopupCurrencyAdded(CurrencyType type, int amount = 0);

		protected abstract IShouter SpawnShouter();

		protected abstract IAnimationManager SpawnAnimationManager();

		#endregion
	}
}
