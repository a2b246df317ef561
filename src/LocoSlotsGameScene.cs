/*
 * Runs a slot room's scene. On start it reads the room name, the "sm" room variables, the room
 * config, style and master bundle, and loads the room's animation banks. It then wires the spin
 * machine to its bottom bar, hooks player changes and asks the server for the tournament and the
 * welcome. Spin answers go to OnReceivedSpin: the first one received while the reels are idle is
 * the welcome, and later ones feed the reels. After a spin shows, OnSpinShown chains the scatter
 * tab, the win popup, the bonus, free spins and any held level-up. OnDie undoes the bank
 * registrations and bundle loads.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TaldaRio;
using TaldaRio.Extensions;
using TaldaRio.FacebookSDK;
using UnityEngine;

/// <summary>
/// A room's game scene: reads the room (variables "r" and "sm", its config, style and bundles),
/// joins the spin machine with the bottom bar, free spins, bonus and tournament widgets, and
/// answers the slot, bonus and level-up commands.
/// </summary>
public class LocoSlotsGameScene : Scene
{
    /// <summary>The room's properties (rooms_properties.&lt;room&gt;).</summary>
    public class Config : Hashable
    {
        /// <summary>
        /// Initialised so the field is never null, even before the config is read.
        /// </summary>
        [HashableField("bonus")] public BonusConfig Bonus = new BonusConfig();
    }

    public class BonusConfig : Hashable
    {
        [HashableField("show_sprite_win_on_top")] public bool ShowSpriteWinOnTop;
    }

    /// <summary>The room's style.bonus label colours, read through WidgetGameBonusManager.StyleConfig.</summary>
    public class Style
    {
        public class LabelColors
        {
            public Color FontColor;
            public Color ShadowColor;
        }

        public class BonusColors
        {
            public LabelColors Normal;
            public LabelColors Special;
        }

        public BonusColors Bonus;

        public Style(Hashtable style)
        {
            // A missing "bonus" section is passed as an empty table rather than null.
            WidgetGameBonusManager.StyleConfig bonus = new WidgetGameBonusManager.StyleConfig(style.GetHash("bonus", new Hashtable()));
            Bonus = new BonusColors
            {
                Normal = new LabelColors { FontColor = bonus.PrimaryColor, ShadowColor = bonus.SecundaryColor },
                Special = new LabelColors { FontColor = bonus.SpecialPrimaryColor, ShadowColor = bonus.SpecialSecundaryColor },
            };
        }
    }

    public AssetBundleManager.MasterBundleConfig MasterBundle { get; private set; }
    public Style RoomStyle { get; private set; }
    public Config RoomConfig { get; private set; }

    private LocoSlotsGameClient locoSlotsGameClient;
    private string roomName;
    private SlotMachine slotMachine;
    private WidgetGameSpinMachine spinMachine;
    private WidgetGameSpinMachineBottom bottom;
    private WidgetGameFreeSpins freeSpins;
    private WidgetGameFreeSpinsMachineBottom freeSpinsBottom;
    private WidgetGameBonusManager bonusManager;
    private WidgetTabSpecialScatter tabSpecialScatter;
    private tk2dTextMesh labelCoins;
    private tk2dTextMesh labelLevel;

    /// <summary>
    /// Set by the first spin answer handled while the reels are idle; later idle answers only
    /// update the bars.
    /// </summary>
    private bool welcomed;
    /// <summary>
    /// Set by PlayBonus and cleared by the bonus manager's OnClose; PlayBonus waits while it is
    /// true.
    /// </summary>
    private bool bonusRunning;
    /// <summary>
    /// A one-shot wait in seconds, consumed by the next bonus answer.
    /// </summary>
    private float bonusProcessDelay;
    /// <summary>
    /// A level-up that arrived during a spin, held until OnSpinShown.
    /// </summary>
    private SFSObject paramsLevelUp;
    /// <summary>
    /// Only the banks that registered successfully, so OnDie unregisters exactly those.
    /// </summary>
    private readonly List<AnimationBank> roomBanks = new List<AnimationBank>();
    /// <summary>
    /// Every bank bundle loaded for this room, unloaded in OnDie.
    /// </summary>
    private readonly List<BundleDescriptor> roomBundles = new List<BundleDescriptor>();

    protected override void OnAwake()
    {
        base.OnAwake();

        // Null if the client is another type; the room requests below would then fail.
        locoSlotsGameClient = gameClient as LocoSlotsGameClient;
        spinMachine = GetChildWidget<WidgetGameSpinMachine>("WidgetGameSpinMachine");
        bottom = GetChildWidget<WidgetGameSpinMachineBottom>("WidgetGameSpinMachineBottom");
        freeSpins = GetChildWidget<WidgetGameFreeSpins>("WidgetGameFreeSpins");
        freeSpinsBottom = GetChildWidget<WidgetGameFreeSpinsMachineBottom>("WidgetGameFreeSpinsMachineBottom");
        bonusManager = GetChildWidget<WidgetGameBonusManager>("WidgetGameBonusManager");
        tabSpecialScatter = GetChildWidget<WidgetTabSpecialScatter>("WidgetTabSpecialScatter");
        labelCoins = GetChildLabel("LabelCoins");
        labelLevel = GetChildLabel("LabelLevel");
    }

    protected override void OnStart()
    {
        base.OnStart();

        roomName = gameClient.GetRoomName();
        slotMachine = new SlotMachine(gameClient.GetGameRoomVariables("sm"));
        RoomConfig = Hashable.CreateOrNull<Config>(LocoSlotsGameClient.GetGameDict(roomName, new Hashtable()));
        RoomStyle = new Style(LocoSlotsGameClient.GetCurrentRoomDict("style", new Hashtable()));
        MasterBundle = LocoSlotsGameClient.GetCurrentRoomMasterBundle();
        // Must follow the MasterBundle assignment, which it reads.
        RegisterRoomAnimations();

        // The spin machine and the bottom bar are each given the other and the same SlotMachine.
        spinMachine.Init(bottom, slotMachine);
        spinMachine.OnSpinShown = OnSpinShown;
        bottom.Init(spinMachine, slotMachine);
        freeSpinsBottom.SetActive(false);
        bonusManager.SetActive(false);
        // Closing the start popup hides it and schedules the first free spin after half a second.
        // Invoke calls by name, so NextFreeSpin must keep that name.
        freeSpins.OnCloseStart = (w) => { w.ShowStart(false, 0, false); Invoke("NextFreeSpin", 0.5f); };
        // Closing the end popup leaves free-spin mode, posts the total to the feed when publish is
        // checked, and hides the popup.
        freeSpins.OnCloseEnd = (w) =>
        {
            EndFreeSpins();
            if (w.IsPublishChecked())
                FacebookController.PostFeed(Locales.Instance.Get("GameScene.FreeSpins.ShareMessage", w.TotalPrice.ToStringLocale(),
                    Locales.Instance.Get("LocoSlots.Rooms." + roomName)), string.Empty);
            w.ShowEnd(false, 0, false);
        };

        GetChildButton("ButtonExitGame").OnTouched = (b) => ExitGame();
        gameClient.Player.Changed += OnPlayerChanged;
        // Called once directly, so the labels are filled before any change arrives.
        OnPlayerChanged(gameClient.Player);

        gameClient.Shouter.ShoutMusic(CommonShouterKeys.BackgroundMusicGame);
        locoSlotsGameClient.RequestSlotTournamentSubscribe();
        // The answer comes back as slot.welcome and is handled by OnReceivedSpin.
        locoSlotsGameClient.RequestSlotWelcome();

        // Only rooms with slots_machine.tab_special_scatter show the pieces tab.
        bool hasTab = LocoSlotsGameClient.GetCurrentRoomFlag("slots_machine.tab_special_scatter");
        tabSpecialScatter.SetActive(hasTab);
        // The room's piece count defaults to 5.
        if (hasTab) tabSpecialScatter.Init(LocoSlotsGameClient.GetCurrentRoomInt("slots_machine.tab_special_scatter_pieces", 5));
    }

    protected override void OnDie()
    {
        // Guarded because the client or player may already be gone when the scene dies.
        if (gameClient && gameClient.Player != null) gameClient.Player.Changed -= OnPlayerChanged;
        // UnregisterBank keeps a newer bank registered under the same key.
        foreach (AnimationBank bank in roomBanks) gameClient.AnimManager.UnregisterBank(bank);
        foreach (BundleDescriptor bundle in roomBundles) AssetBundleManager.UnLoadAssetBundleStatic(bundle, false);
        base.OnDie();
    }

    protected override void RegisterServerCommands()
    {
        base.RegisterServerCommands();
        // Normal, scatter and welcome answers share one handler, just as the three bonus answers
        // below share another.
        SubscribeToServerExtension("slot.spin", OnReceivedSpin);
        SubscribeToServerExtension("slot.spinScatter", OnReceivedSpin);
        SubscribeToServerExtension("slot.welcome", OnReceivedSpin);
        SubscribeToServerExtension("bonus.status", OnReceivedBonusStatus);
        SubscribeToServerExtension("bonus.select", OnReceivedBonusStatus);
        SubscribeToServerExtension("bonus.autoSelect", OnReceivedBonusStatus);
        SubscribeToServerExtension(BaseLobbyScene.CMD_LEVEL_UP, OnReceivedLevelUp);
        SubscribeToServerExtension(GameClient.CMD_CURRENCY_PACKS, OnReceivedCurrencyPacks);
    }

    /// <summary>The room's animation banks (bundle collection AnimBanks) join the animation manager while the scene lives.</summary>
    private void RegisterRoomAnimations()
    {
        foreach (BundleDescriptor descriptor in MasterBundle.GetBundlesFromCollection(LocoSlotsGameClient.ANIM_BUNDLE_BANKS))
        {
            // Recorded at once so OnDie unloads it.
            BundleDescriptor bundle = AssetBundleManager.LoadAssetBundleStatic(descriptor.GetName(), true);
            roomBundles.Add(bundle);
            foreach (GameObject prefab in bundle.Bundle.LoadAllAssets<GameObject>())
            {
                // Each prefab is instantiated under the scene and deactivated. It is listed only
                // when its AnimationBank registers, and a missing component makes RegisterBank
                // return false.
                GameObject bank = InstantiateObject(prefab, transform);
                bank.SetActive(false);
                if (gameClient.AnimManager.RegisterBank(bank.GetComponent<AnimationBank>())) roomBanks.Add(bank.GetComponent<AnimationBank>());
            }
        }
    }

    #region Spins

    /// <summary>Welcome (status only), a refusal or a spin's grid: the status goes to the bars, the rest to the reels.</summary>
    private void OnReceivedSpin(ISFSObject obj)
    {
        PlayerStatus status = new PlayerStatus(obj.GetSFSObject("status"));
        // The bars are updated first, told whether the reels are turning.
        bottom.UpdatePlayerStatus(status, spinMachine.IsSpinning);
        // While spinning, the whole answer belongs to the reels.
        if (spinMachine.IsSpinning)
        {
            spinMachine.OnReceivedSpin(obj);
        }
        else if (!welcomed)
        {
            welcomed = true;
            bottom.ProcessSlotWelcome(obj);
            if (obj.ContainsKey("specialScatter") && tabSpecialScatter.gameObject.activeSelf) StartCoroutine(UpdateTab(obj, true));
            // Entering a room with free spins or a bonus pending goes on with them.
            if (status.State == PlayerStatus.STATE_SCATTER) StartFreeSpins(status);
            else if (status.State == PlayerStatus.STATE_BONUS) StartCoroutine(PlayBonus(bottom.GetBetValue()));
        }
    }

    /// <summary>After a spin shows: level, coins, free-spin bar, win popup, then bonus / free spins / level up.</summary>
    private IEnumerator OnSpinShown(ISFSObject answer, long totalWin)
    {
        PlayerStatus status = new PlayerStatus(answer.GetSFSObject("status"));
        // Refreshed here because OnPlayerChanged skipped the labels while the reels ran.
        UpdatePlayerLabels();
        if (spinMachine.FreeSpinsMode)
        {
            freeSpinsBottom.UpdatePlayerStatus(status);
            // scatterWin defaults to 0 when missing.
            freeSpinsBottom.UpdateTotalWin(status.rawObj.GetLong("scatterWin", 0L));
        }

        // The tab update finishes before the win popup opens.
        if (answer.ContainsKey("specialScatter") && tabSpecialScatter.gameObject.activeSelf) yield return StartCoroutine(UpdateTab(answer, false));

        yield return StartCoroutine(ShowWinAnimation(answer, totalWin));

        // A missing "bonus" key means no bonus.
        if (answer.ContainsKey("bonus") && answer.GetBool("bonus"))
        {
            // During free spins the bonus uses the scatter bet; otherwise it uses the bottom bar's
            // bet.
            yield return StartCoroutine(PlayBonus(spinMachine.FreeSpinsMode ? status.ScatterBet : bottom.GetBetValue()));
        }

        // Free spins left go on, also after a bonus that this spin started.
        if (status.ScatterAmount > 0)
        {
            // Turbo spin shortens the pause before the next free spin from 1 s to 0.5 s. Outside
            // free-spin mode, remaining scatters mean this spin awarded free spins, so they start
            // now.
            if (spinMachine.FreeSpinsMode) Invoke("NextFreeSpin", bottom.IsCheckBoxTurboSpinChecked() ? 0.5f : 1f);
            else StartFreeSpins(status);
        }
        else if (spinMachine.FreeSpinsMode)
        {
            // No free spins are left, so the end popup shows the accumulated scatterWin.
            freeSpins.ShowEnd(true, status.rawObj.GetLong("scatterWin", 0L), bottom.HasRemainingAutoSpins());
        }

        // A level-up held during the spin opens only after everything above.
        if (paramsLevelUp != null) OpenPopupLevelUp();
    }

    private IEnumerator UpdateTab(ISFSObject answer, bool init)
    {
        ISFSObject special = answer.GetSFSObject("specialScatter");
        // Returns the tab's enumerator, so the caller either yields it or starts it.
        return tabSpecialScatter.UpdateActualPieces(special.GetInt("pieces"), special.GetLong("prize"), init);
    }

    /// <summary>Big, mega or ultimate win past the room's bet multiples (win_animations.*), or five of a kind; waits for its close.</summary>
    private IEnumerator ShowWinAnimation(ISFSObject answer, long totalWin)
    {
        // Bet times lines. For example, a bet of 100 on 20 lines gives 2000, so ultimate is 120000
        // or more at the default 60x, mega 60000 at 30x and big 30000 at 15x. A win of 50000
        // therefore picks BigWin.
        long totalBet = bottom.GetBetValue() * bottom.GetLinesValue();
        bool fiveOfAKind = false;
        ISFSArray prizes = answer.GetSFSArray("prizes");
        for (int i = 0; prizes != null && i < prizes.Count; i++)
        {
            SpinPrize prize = new SpinPrize(prizes.GetSFSObject(i));
            // A line prize (Line not negative) covering at least NUM_COLUMNS symbols counts as
            // five of a kind. The tiers above are checked before this flag.
            fiveOfAKind |= prize.Line >= 0 && prize.Amount >= WidgetGameSpinMachine.NUM_COLUMNS;
        }

        PopupWinAnimation.WinAnimations selected;
        if (totalWin >= totalBet * LocoSlotsGameClient.GetCurrentRoomInt("win_animations.ultimate_win", 60)) selected = PopupWinAnimation.WinAnimations.UltimateWin;
        else if (totalWin >= totalBet * LocoSlotsGameClient.GetCurrentRoomInt("win_animations.mega_win", 30)) selected = PopupWinAnimation.WinAnimations.MegaWin;
        else if (totalWin >= totalBet * LocoSlotsGameClient.GetCurrentRoomInt("win_animations.big_win", 15)) selected = PopupWinAnimation.WinAnimations.BigWin;
        else if (fiveOfAKind) selected = PopupWinAnimation.WinAnimations.FiveOfAKind;
        else yield break;

        // During auto or free spins the popup closes itself.
        float time = bottom.HasRemainingAutoSpins() || spinMachine.FreeSpinsMode ? 3f : 0f;
        // Waits until the popup object is destroyed; the Unity null test turns false then.
        PopupWinAnimation popup = OpenPopupGame<PopupWinAnimation>(p => p.Init(selected, totalWin, roomName, time));
        while (popup) yield return null;
    }

    private void StartFreeSpins(PlayerStatus status)
    {
        // Read by OnSpinShown, NextFreeSpin, OnPurchaseComplete and the end popup's close.
        spinMachine.FreeSpinsMode = true;
        bottom.SetActive(false);
        freeSpinsBottom.SetActive(true);
        freeSpinsBottom.ResetBottom();
        freeSpinsBottom.UpdatePlayerStatus(status);
        freeSpins.ShowStart(true, status.ScatterAmount, bottom.HasRemainingAutoSpins());
    }

    private void NextFreeSpin()
    {
        // The check skips a call that lands after free spins ended or while the reels still turn.
        if (spinMachine.FreeSpinsMode && !spinMachine.IsSpinning) StartCoroutine(spinMachine.SendSpinStop());
    }

    private void EndFreeSpins()
    {
        spinMachine.FreeSpinsMode = false;
        freeSpinsBottom.SetActive(false);
        bottom.SetActive(true);
        // The normal bar shows the free spins' total win.
        bottom.UpdateTotalWin(freeSpins.TotalPrice);
        bottom.UpdateBottomBar(true);
    }

    /// <summary>Keeps the admin's fake spin for the next spin; false without a full grid.</summary>
    public bool AdminFakeSpin(LocoSlotsCheatManager.FakeSpinDefinition definition)
    {
        // A null definition or a symbol count other than FAKE_SPIN_MAX is refused. An accepted one
        // waits on the spin machine until it is used.
        if (definition == null || definition.Symbols.Count != LocoSlotsCheatManager.FAKE_SPIN_MAX) return false;
        spinMachine.FakeSpin = definition;
        return true;
    }

    /// <summary>The symbols on the reels, column by column.</summary>
    public byte[] GetCurrentSpin()
    {
        return spinMachine.CurrentGrid();
    }

    #endregion

    #region Bonus

    /// <summary>Opens the bonus manager for the bonus the server runs and waits until its close button.</summary>
    private IEnumerator PlayBonus(long bet)
    {
        bonusRunning = true;
        bonusManager.SetActive(true);
        // Its Start builds the room's bonus widget.
        yield return null;
        // Closing deactivates the manager and clears the flag that ends the wait loop below.
        bonusManager.OnClose = (m) => { m.SetActive(false); bonusRunning = false; };
        bonusManager.InitBonus(bet);
        // The status answer is handled only while the manager is active, so the activation above
        // must come first.
        locoSlotsGameClient.RequestBonusStatus();
        while (bonusRunning) yield return null;
        // Refreshed once the bonus closes, to show the coins it left.
        UpdatePlayerLabels();
    }

    private void OnReceivedBonusStatus(ISFSObject obj)
    {
        // Bonus answers that arrive with the manager inactive are dropped.
        if (bonusManager.gameObject.activeSelf) StartCoroutine(ProcessBonusStatus(obj));
    }

    private IEnumerator ProcessBonusStatus(ISFSObject obj)
    {
        // A pick's answer waits for the open sound that SetBonusProcessDelay announced.
        if (bonusProcessDelay > 0f)
        {
            float delay = bonusProcessDelay;
            // Cleared before waiting, so one announced delay applies to one answer only.
            bonusProcessDelay = 0f;
            yield return new WaitForSeconds(delay);
        }
        yield return StartCoroutine(bonusManager.OnReceivedBonusStatus(obj));
        // Parsed after the manager has handled the answer; Result stays null before the first
        // pick.
        BrineTiaGames.BonusStatus status = new BrineTiaGames.BonusStatus(obj);
        if (status.Result != null && status.Result.Finished)
        {
            // On the finishing pick, the bar takes the answer's player status before the manager's
            // end sequence runs.
            bottom.UpdatePlayerStatus(new PlayerStatus(obj.GetSFSObject("status")), spinMachine.IsSpinning);
            yield return StartCoroutine(bonusManager.EndBonus());
        }
    }

    /// <summary>
    /// Seconds that the next bonus answer waits before it is processed.
    /// </summary>
    public void SetBonusProcessDelay(float delay)
    {
        bonusProcessDelay = delay;
    }

    #endregion

    #region Player, store, level up, exit

    private void OnPlayerChanged(Player player)
    {
        // While the reels run the labels keep the coins before the spin's win.
        if (!spinMachine.IsSpinning) UpdatePlayerLabels();
    }

    private void UpdatePlayerLabels()
    {
        // Coins use locale formatting, and the level is a plain number.
        labelCoins.text = gameClient.Player.UserVariables.Coins.ToStringLocale();
        labelLevel.text = gameClient.Player.UserVariables.Level.ToString();
    }

    /// <summary>Coins bought: the labels and the bet spinners follow the new coins.</summary>
    public void OnPurchaseComplete()
    {
        UpdatePlayerLabels();
        // Bet buttons come back only when the reels are idle and free spins are off.
        if (!spinMachine.IsSpinning && !spinMachine.FreeSpinsMode) bottom.EnableButtons(true, true);
    }

    private void OnReceivedCurrencyPacks(ISFSObject obj)
    {
        // Any open store closes first, so the new packs open in a fresh popup.
        ClosePopup<PopupStoreLocoSlots>();
        OpenPopupGame<PopupStoreLocoSlots>(p => p.Init(obj));
    }

    private void OnReceivedLevelUp(ISFSObject obj)
    {
        // A second level-up before the first is shown replaces it.
        paramsLevelUp = obj as SFSObject;
        // During a spin the popup waits until its results have shown.
        if (!spinMachine.IsSpinning) OpenPopupLevelUp();
    }

    private void OpenPopupLevelUp()
    {
        SFSObject levelUp = paramsLevelUp;
        // Cleared before opening, so OnSpinShown does not open the same level-up again.
        paramsLevelUp = null;
        OpenPopupGame<PopupLocoLevelUp>(p => p.InitPopup(levelUp));
    }

    private void ExitGame()
    {
        gameClient.LeaveRoom();
        // The scene left is the lobby_scene setting, or "LobbyScene" when none is set.
        TravelToScene(GameController.GetSetting("lobby_scene", "LobbyScene"));
    }

    #endregion
}
