/*
 * Connects the slots game to its server and its configuration. Each request method packs its
 * arguments into an SFSObject and sends a named extension command through smartfox; the spin,
 * bonus and tournament commands are tied to the last joined room. GoToRoom puts up a loading
 * screen and popup, and in their callback either asks to join a normal room or travels to the
 * webview scene for mini slots. Static getters read typed values from the shared room-properties
 * configuration, narrowing from game to named room to current room by putting the room name in
 * front of the path. Two admin commands either hand a fake spin to the open slots scene or read
 * its current spin back.
 */
using TaldaRio;
using UnityEngine;
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using System.Collections;
using System;
using AssetBundleNamespace;
using System.Linq;
using TaldaRio.Extensions;
using TaldaRio.Webservices;

public class LocoSlotsGameClient : GameClient
{
    public const string LOBBY_LASTROOM_PREF = "game.slots.lobby.lastroom";

    public const DownloadController.CacheType ROOM_COVER_CACHE_TYPE = DownloadController.CacheType.VersionMem;
    /// <summary>
    /// Config path holding the room name that RequestPlayNow opens.
    /// </summary>
    public const string PLAY_NOW_ROOM_PROP = "config.playnowroom";

    // AssetBundle specific
    public const string ROOM_PROPERTIES = "rooms_properties";
    /// <summary>
    /// Per-room key of the master bundle config, read at "&lt;room&gt;.bundle_config", for example
    /// "room1.bundle_config".
    /// </summary>
    public const string ROOM_BUNDLE_CONFIG_PREP = "bundle_config";
    public const string AUDIO_BUNDLE_BANKS = "AudioBanks";
    public const string ANIM_BUNDLE_BANKS = "AnimBanks";
    public const string PREFAB_BUNDLE = "AnimBanks";

    /// <summary>
    /// Rooms that RequestPlayNow searches by RoomName.
    /// </summary>
    public List<LocoSlotsRoom> ListRooms = new List<LocoSlotsRoom>();

    /// <summary>
    /// Bot display names, looked up by GetBotName from a bot id; it holds 55 entries, indexes 0 to
    /// 54.
    /// </summary>
    List<string> listBotNames = new List<string>()
    {
      "Bob", "Mary", "Billy", "Morgan", "Chris", "Zoe", "Jenny", "Margaret", "Eva", "Katie",
      "Emma", "Lucy", "John", "Joan", "Alan", "Sophia", "Louis", "Lily", "Ava", "Mike",
      "Callie", "Annie", "Barry", "Jack", "Ethan", "Ruby", "Harry", "Daniel", "Layla", "James",
      "Logan", "Alex", "Noah", "Owen", "Bella", "Jamie", "Abby", "Ben", "Scarlett", "Ryan",
      "Isaac", "Oliver", "Lexie", "George", "Max", "Elizabeth", "Arthur", "Ariana", "Caroline", "Felix",
      "Asher", "Alice", "Stella", "Quinn", "Maisie"
    };

    public override void RegisterServerCommands()
    {
        // The base registrations run first; the two game commands are then mapped onto the
        // fake-spin and get-spin handlers below.
        base.RegisterServerCommands();

        RegisterAdminCommand(AdminCommandType.GameCommand1, AdminCommandFakeSpin);
        RegisterAdminCommand(AdminCommandType.GameCommand2, AdminCommandGetSpin);
    }

    // *** GameSpecific stuff here ***

    protected override bool FeaturesLobbyChat() { return false; }

    /// <summary>
    /// Together with the lobby chat and friends overrides, this turns those lobby features off for
    /// this game.
    /// </summary>
    public override bool LobbyHasEnvInfo() { return false; }

    public override bool FeaturesFriends() { return false; }
    private void OnBingoMsg(ISFSObject obj)
    {
    }

    /// <summary>
    /// Acts only when the current scene is a LobbyScene; from any other scene the call does
    /// nothing.
    /// </summary>
    public override void RequestCreateGame()
    {
        LobbyScene scene = PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.GetInstance().CurrentScene as LobbyScene;

        if (scene != null)
        {
            scene.TravelToScene(
            "BingoLoungeScene");
        }
    }

    /// <summary>
    /// The three parameters are not read; the target is always the room whose name the config gives
    /// at PLAY_NOW_ROOM_PROP, or "room1" when that is absent.
    /// </summary>
    public override void RequestPlayNow(string preferedMode = "", int? players = null, bool? pairs = null)
    {
        string defaultRoomName = GetGameString(PLAY_NOW_ROOM_PROP, "room1");
        // Find returns the first room in ListRooms whose name matches.
        LocoSlotsRoom defaultRoom = ListRooms.Find((r) => r.RoomName == defaultRoomName);
        GoToRoom(defaultRoom);

        Scene scene = GameController.GetCurrentScene();
        // The welcome popup is closed as soon as GoToRoom returns, whether or not the loading
        // callback has run yet.
        if(scene)scene.ClosePopup<PopupWelcome>();
    }

    /// <summary>
    /// DoRoomJoin false still shows the loading screen and still calls OnPreJoin, but sends no join
    /// and changes no scene. OnPreJoin receives the loading result after any join request has been
    /// sent, not after the server has answered it.
    /// </summary>
    public void GoToRoom(LocoSlotsRoom room, bool DoRoomJoin = true, Action<bool> OnPreJoin = null)
    {

        // The loading style comes from the room's "style.loading" dict, with an empty Hashtable as
        // the default when the key is missing.
        LoadingStyleConfig loadingScreen = Hashable.CreateOrNull<LoadingStyleConfig>(GetRoomDict(room.RoomName, "style.loading", new Hashtable()));
        // When neither a sprite collection nor a remote sprite is configured, the remote sprite
        // falls back to a per-room path. For room "room1" that path is
        // graphicsResources/mobile/locoslots/rooms/room1/loading.
        if (String.IsNullOrEmpty(loadingScreen.CollectionName) && String.IsNullOrEmpty(loadingScreen.RemoteSpriteResource))
        {
            loadingScreen.RemoteSpriteResource = String.Format("graphicsResources/mobile/locoslots/rooms/{0}/loading", room.RoomName);
        }

        LoadingSreenManager.Instance.SetLoadingScreen(loadingScreen);

        // The tip popup goes up alongside the loading screen and is closed first thing in the
        // callback, on success and on failure alike.
        ShowLoadingMessage();

        LoadingSreenManager.Instance.Show(true, (success) =>
        {
            HideLoadingMessage();
            if (success)
            {
                if (DoRoomJoin)
                {
                    // A Normal room asks the server to join it by name, and a MiniSlots room moves
                    // to the webview scene with no server join. Any other type does nothing here,
                    // and OnPreJoin still runs.
                    switch (room.Type)
                    {
                        case LocoSlotsRoom.RoomType.Normal:
                            {
                                RequestRoomJoin(room.RoomName);
                                break;
                            }
                        case LocoSlotsRoom.RoomType.MiniSlots:
                            {
                                GameController.GetCurrentScene().TravelToScene("WebviewGameScene");
                                break;
                            }
                        default: break;
                    }
                }
            }
            else
            {
                // On failure no join or scene change happens; if a scene exists, it shows the
                // error popup instead.
                Scene scene = GameController.GetCurrentScene();
                if (scene)
                {
                    scene.ShowErrorMessage("SlotsErrors.FailedToLoadRoomBundles", PopupError.FeedbackType.Error, true);
                }
            }

            if (OnPreJoin != null)
            {
                OnPreJoin(success);
            }
        });

    }

    public void RequestRoomList()
    {
        SFSObject data = SFSObject.NewInstance();
        // This request and the room join, unlock, daily-bonus and tournament-list requests below
        // carry no room, unlike the in-room commands from RequestSlotSpin onward.
        smartfox.Send(CreateExtensionRequest("room.list", data));
        Debug.Log("PIDE LISTA DE ROOMS");
    }

    public void RequestRoomJoin(string name)
    {
        SFSObject data = SFSObject.NewInstance();
        data.PutUtfString("roomName", name);

        smartfox.Send(CreateExtensionRequest("room.join", data));
    }

    public void RequestRoomUnlock(string name)
    {
        SFSObject data = SFSObject.NewInstance();
        data.PutUtfString("roomName", name);

        smartfox.Send(CreateExtensionRequest("room.unlock", data));
    }

    public void RequestRoomDailyBonusHourlyInfo()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("room.dailyBonusHourlyInfo", data));
    }

    public void RequestRoomDailyBonusHourlyCollect()
    {
        SFSObject data = SFSObject.NewInstance();
        smartfox.Send(CreateExtensionRequest("room.dailyBonusHourlyCollect", data));
    }


    public void RequestRoomListTournaments()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("room.listTournaments", data));
    }

    /// <summary>
    /// Sends lines and bet as given. The fakeSpin array is attached only when it is non-null and
    /// non-empty, so null and an empty array send the same request.
    /// </summary>
    public void RequestSlotSpin(int lines, int bet, SFSArray fakeSpin)
    {
        SFSObject data = SFSObject.NewInstance();

        data.PutInt("lines", lines);
        data.PutInt("bet", bet);
        if (fakeSpin != null && fakeSpin.Size() > 0)
        {
            data.PutSFSArray("fakeSpin", fakeSpin);
        }

        // The command goes to smartfox.LastJoinedRoom, so it must follow a successful room join.
        smartfox.Send(CreateExtensionRequest("slot.spin", data, smartfox.LastJoinedRoom));
    }

    /// <summary>
    /// Same fake-spin rule as RequestSlotSpin, but with no lines or bet in the payload.
    /// </summary>
    public void RequestSlotSpinScatter(SFSArray fakeSpin)
    {
        SFSObject data = SFSObject.NewInstance();

        if (fakeSpin != null && fakeSpin.Size() > 0)
        {
            data.PutSFSArray("fakeSpin", fakeSpin);
        }

        smartfox.Send(CreateExtensionRequest("slot.spinScatter", data, smartfox.LastJoinedRoom));
    }

    public void RequestSlotWelcome()
    {
        SFSObject data = SFSObject.NewInstance();

        // The welcome asks only for the player's status in the room; it spins nothing.
        smartfox.Send(CreateExtensionRequest("slot.welcome", data, smartfox.LastJoinedRoom));
    }

    public void RequestBonusStatus()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("bonus.status", data, smartfox.LastJoinedRoom));
    }

    /// <summary>
    /// Sends bonus.select with an empty payload; the overload below sends the same command with an
    /// "option" int.
    /// </summary>
    public void RequestBonusSelect()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("bonus.select", data, smartfox.LastJoinedRoom));
    }

    public void RequestBonusSelect(int position)
    {
        SFSObject data = SFSObject.NewInstance();

        data.PutInt("option", position);

        smartfox.Send(CreateExtensionRequest("bonus.select", data, smartfox.LastJoinedRoom));
    }

    public void RequestBonusAutoSelect()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("bonus.autoSelect", data, smartfox.LastJoinedRoom));
    }

    public void RequestSlotTournamentSubscribe()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("slotTournament.subscribe", data, smartfox.LastJoinedRoom));
    }

    public void RequestSlotTournamentList()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("slotTournament.list", data, smartfox.LastJoinedRoom));
    }

    public void RequestSlotTournamentInfo()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("slotTournament.info", data, smartfox.LastJoinedRoom));
    }

    public void RequestSlotTournamentPrizesWinners()
    {
        SFSObject data = SFSObject.NewInstance();

        smartfox.Send(CreateExtensionRequest("slotTournament.prizesWinners", data, smartfox.LastJoinedRoom));
    }

    /// <summary>
    /// Unlike the parameterless overload of the same name, this one sends
    /// slotTournament.listHistory, filtered by the from and until longs and capped by limit.
    /// </summary>
    public void RequestSlotTournamentPrizesWinners(long from, long until, int limit)
    {
        SFSObject data = SFSObject.NewInstance();

        data.PutLong("from", from);
        data.PutLong("until", until);
        data.PutInt("limit", limit);

        smartfox.Send(CreateExtensionRequest("slotTournament.listHistory", data, smartfox.LastJoinedRoom));
    }

    /// <summary>
    /// Does nothing when there is no current scene or the type is not Coins, Credits or Exp. The
    /// Exp popup is loaded from an explicit LocoSlots prefab folder; the other two use the default
    /// lookup.
    /// </summary>
    public override void OpenPopupCurrencyAdded(CurrencyType type, int amount = 0)
    {
        Scene scene = GameController.GetCurrentScene();
        if (scene)
        {
            switch (type)
            {
                case CurrencyType.Coins: scene.OpenPopup<PopupCoinsAdded>(p => { p.Init(amount); }); break;
                case CurrencyType.Credits: scene.OpenPopup<PopupCreditsAdded>(p => { p.Init(amount); }); break;
                case CurrencyType.Exp: scene.OpenPopup<PopupExpAddedLocoslots>("LocoSlots/Prefabs/Popups", p => { p.Init(amount); }); break;
                default: break;
            }
        }
    }

    /// <summary>
    /// Bot ids start at 1: id 1 maps to index 0 and id 3 to index 2. Subtracting 1 and taking the
    /// absolute value sends id 0 to index 1 and id -4 to index 5. Any result of 55 or more, such as
    /// id 56, falls back to the first name.
    /// </summary>
    public string GetBotName(long idBot)
    {
        idBot = Math.Abs(idBot-1);
        if (idBot >= listBotNames.Count)
        {
            return listBotNames[0];
        }
        return listBotNames[(int)idBot];
    }

    // *** /GameSpecific ***

    public static void ShowLoadingMessage()
    {
        // Without a GameController instance there is no scene, and nothing opens.
        Scene scene = (PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance != null) ? PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene : null;

        if (scene)
        {

            // Picks one localized tip at random from every key matching
            // LobbyScene.LoadingMessages.*.
            List<string> lobbyLoadingTips = Singleton<Locales, SingletonNoFeatures>.Instance.GetMatching(new Wildcard("LobbyScene.LoadingMessages.*"));
            scene.OpenPopup<PopupLoading>(p =>
             {
                 p.SetText(lobbyLoadingTips.PickRandom(), String.Empty);
             },
             uid: "LocoLoadingMessage");
        }

    }

    public static void HideLoadingMessage()
    {
        Scene scene = (PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance != null) ? PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene : null;

        if (scene)
        {
            scene.ClosePopup<PopupLoading>("LocoLoadingMessage");
        }
    }

    protected override IShouter SpawnShouter()
    {
        // Hooks the base client calls to get the game-specific shouter and animation manager; both
        // return shared singleton instances.
        return Singleton<LocoSlotsShouter, SingletonNoFeatures>.Instance;
    }

    protected override IAnimationManager SpawnAnimationManager()
    {
        return PersistentSingleton<LocoSlotsAnimationManager, ReuseGameObject>.GetInstance();
    }

    // AssetbundleStuff

    public static AssetBundleManager.MasterBundleConfig GetRoomMasterBundle(string roomName)
    {
        // Builds the bundle config from the dict at "<room>.bundle_config" inside the room
        // properties, passing no default dict.
        return AssetBundleManager.MasterBundleConfig.CreateOrNull(LocoSlotsGameClient.GetRoomDict(roomName, ROOM_BUNDLE_CONFIG_PREP));
    }

    public static AssetBundleManager.MasterBundleConfig GetCurrentRoomMasterBundle()
    {
        // Resolves the room from GameClient.Instance, so it reads the room the client currently
        // reports, not one passed in.
        return GetRoomMasterBundle(GameClient.Instance.GetRoomName());
    }

    public static Hashtable GetLocalLocoGamePropDict()
    {
        // Returns null, so every global lookup below is made with a null local dict.
        return null;
    }

    // ### Properties

    public static Hashtable GetGameDict(string path, Hashtable defaultValue = null)
    {
        // Each typed getter passes the path, the caller's default, the ROOM_PROPERTIES root and
        // the local dict to the matching GameController global lookup.
        return GameController.GetGlobalDict(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    public static ArrayList GetGameArray(string path, ArrayList defaultValue = null)
    {
        return GameController.GetGlobalArray(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    public static string GetGameString(string path, string defaultValue = "")
    {
        return GameController.GetGlobalString(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    public static int GetGameInt(string path, int defaultValue = 0)
    {
        return GameController.GetGlobalInt(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    public static float GetGameFloat(string path, float defaultValue = 0.0f)
    {
        return GameController.GetGlobalFloat(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    public static bool GetGameFlag(string path, bool defaultValue = false)
    {
        return GameController.GetGlobalFlag(path, defaultValue, ROOM_PROPERTIES, GetLocalLocoGamePropDict());
    }

    // ### Rooms

    public static Hashtable GetRoomDict(string room, string path, Hashtable defaultValue = null)
    {
        // Room getters prefix the room name with a dot: room "room1" and path "style.loading" read
        // the game path "room1.style.loading".
        return GetGameDict(string.Format("{0}.{1}", room, path), defaultValue);
    }

    public static ArrayList GetRoomArray(string room, string path, ArrayList defaultValue = null)
    {
        return GetGameArray(string.Format("{0}.{1}", room, path), defaultValue);
    }

    public static string GetRoomString(string room, string path, string defaultValue = "")
    {
        return GetGameString(string.Format("{0}.{1}", room, path), defaultValue);
    }

    public static int GetRoomInt(string room, string path, int defaultValue = 0)
    {
        return GetGameInt(string.Format("{0}.{1}", room, path), defaultValue);
    }

    public static float GetRoomFloat(string room, string path, float defaultValue = 0.0f)
    {
        return GetGameFloat(string.Format("{0}.{1}", room, path), defaultValue);
    }

    public static bool GetRoomFlag(string room, string path, bool defaultValue = false)
    {
        return GetGameFlag(string.Format("{0}.{1}", room, path), defaultValue);
    }

    // ### Current Room

    public static Hashtable GetCurrentRoomDict(string path, Hashtable defaultValue = null)
    {
        // Current-room getters take the room name from GameClient.Instance at each call, then
        // delegate to the room getter of the same type.
        return GetRoomDict(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    public static ArrayList GetCurrentRoomArray(string path, ArrayList defaultValue = null)
    {
        return GetRoomArray(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    public static string GetCurrentRoomString(string path, string defaultValue = "")
    {
        return GetRoomString(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    public static int GetCurrentRoomInt(string path, int defaultValue = 0)
    {
        return GetRoomInt(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    public static float GetCurrentRoomFloat(string path, float defaultValue = 0.0f)
    {
        return GetRoomFloat(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    public static bool GetCurrentRoomFlag(string path, bool defaultValue = false)
    {
        return GetRoomFlag(GameClient.Instance.GetRoomName(), path, defaultValue);
    }

    private void AdminCommandFakeSpin(AdminCommand command)
    {
        // The scene is null when there is no GameController instance, or when the current scene is
        // not a LocoSlotsGameScene.
        LocoSlotsGameScene scene = PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance ? PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene as LocoSlotsGameScene : null;
        // Succeeds only when the command has data, a slots scene is open, and AdminFakeSpin
        // returns true for the definition built from that data; any other case reports Error.
        if(command.Data != null && scene != null && scene.AdminFakeSpin(LocoSlotsCheatManager.FakeSpinDefinition.CreateOrNull(command.Data)) == true)
        {
            command.FinishCommand(AdminCommandResponseType.Success);
        }
        else
        {
            command.FinishCommand(AdminCommandResponseType.Error);
        }
    }

    private void AdminCommandGetSpin(AdminCommand command)
    {
        LocoSlotsGameScene scene = PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance ? PersistentSingleton<GameController, ShowInHierarchyNoSpawn>.Instance.CurrentScene as LocoSlotsGameScene : null;
        if (scene != null)
        {
            AdminCommandResponseType responseType = AdminCommandResponseType.Success;
            Hashtable hashData = new Hashtable();
            // Copies the scene's current spin into an ArrayList and returns it under the "spin"
            // key with a Success response.
            hashData.Add("spin", new ArrayList(scene.GetCurrentSpin()));

            command.FinishCommand(responseType, hashData);
        }
        else
        {
            // With no slots scene open, Error is reported with no payload.
            command.FinishCommand(AdminCommandResponseType.Error);
        }
    }
}
