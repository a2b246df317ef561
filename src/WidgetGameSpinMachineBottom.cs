/*
 * Runs the slot game's bottom bar: it wires the spin, lobby, shop, paytable and max-lines buttons,
 * and two range spinners for lines and bet per line, whose product is the total bet. The spinners'
 * validators reject any combination above the player's coins or above a cap set by BlockMaxBet.
 * UpdatePlayerStatus must run before ProcessSlotWelcome and before any spin: it stores the player
 * status, fills the bet values once and turns on the flag that Spin checks. ProcessSlotWelcome
 * then picks default lines and bet from the status. Spins start from the spin button, max lines or
 * a delayed auto-spin, and all of them go through Spin.
 */
using System;
using Sfs2X.Entities.Data;

using TaldaRio;
using TaldaRio.Async;
using TaldaRio.DataTypes;
using TaldaRio.Extensions;

using UnityEngine;

public class WidgetGameSpinMachineBottom : WidgetContainer
{
    /// <summary>
    /// Same object as gameClient, cast once so the game-specific requests (slot welcome, room name)
    /// can be made.
    /// </summary>
    private LocoSlotsGameClient locoSlotsGameClient;

    private WidgetGameSpinMachine spinMachine;
    private SlotMachine slotMachine;

    private Button buttonLobby;
    private Button buttonShop;
    private PressedButton buttonSpin;
    private Button buttonPayTable;
    private Button buttonMaxLines;
    private tk2dSprite spinText;
    private tk2dTextMesh labelTotalBet;
    private tk2dTextMesh labelTotalWin;
    private RangeSpinnerWidget spinnerLines;
    private RangeSpinnerWidget spinnerBet;
    private WidgetGameAutoSpin autoSpin;
    private CheckBox checkBoxTurboSpin;

    private PlayerStatus playerStatus;
    private bool playerStatusReceived;

    /// <summary>
    /// A value of -1 means no cap; otherwise the spinners refuse any value above it (see
    /// BlockMaxBet).
    /// </summary>
    private long blockedMaxBet = -1;
    private long blockedMaxLines = -1;

    protected override void OnAwake()
    {
        base.OnAwake();

        locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        buttonLobby = GetButton("ButtonExitGame");
        buttonShop = GetButton("ButtonShop");
        buttonSpin = GetChildWidget<PressedButton>("ButtonSpin");
        buttonPayTable = GetButton("ButtonPayTable");
        buttonMaxLines = GetChildButton("ButtonMaxLines");

        spinText = buttonSpin.GetChildSprite("SpriteSpinText");

        labelTotalBet = GetChildLabel("LabelTotalBetValue");
        labelTotalWin = GetChildLabel("LabelTotalWinValue");

        spinnerLines = GetChildWidget<RangeSpinnerWidget>("SliderLines");
        spinnerBet = GetChildWidget<RangeSpinnerWidget>("SliderBet");

        // Runs before the bet spinner has values; those come from the player status in
        // UpdatePlayerStatus.
        InitSpinners();

        autoSpin = GetChildWidget<WidgetGameAutoSpin>("AutoSpin");
        checkBoxTurboSpin = GetChildCheckBox("CheckBoxTurboSpin");
    }

    protected override void OnStart()
    {
        base.OnStart();

        playerStatus = null;

        buttonShop.OnTouched = (Button button) => { OpenShop(); };
        // Bound to touch-down rather than release, so the spin starts as soon as the button is
        // pressed.
        buttonSpin.OnBeginTouch = (Button button) => { OnBeginSpin(); };
        buttonPayTable.OnTouched = (Button button) => { OpenPaytable(); };
        buttonMaxLines.OnTouched = (Button button) => { MaxLines(); };

        autoSpin.LaunchAutoSpins = (WidgetGameAutoSpin widget) => { RecheckAutoSpin(); };

        UpdateTotalWin(0);
    }

    private void InitSpinners()
    {
        // Lines run from 1 up to the room's maximum, e.g. MaxLines 3 gives [1, 2, 3]. Bet values
        // are filled later.
        ISFSObject props = gameClient.GetGameRoomVariables("r");
        LocoSlotsRoom room = new LocoSlotsRoom(props);
        int[] lines = new int[room.MaxLines];
        for (int i = 1; i <= lines.Length; i++)
        {
            lines[i - 1] = i;
        }
        // Neither stepping down nor stepping up wraps around, so the player never jumps from the
        // lowest to a higher bet by accident.
        spinnerLines.CycleRight = false;
        spinnerLines.CycleLeft = false;
        // Each spinner's allowed range depends on the other's current value, so a change relabels
        // the total bet and re-checks the other spinner's buttons.
        spinnerLines.OnValueChanged += (long newValue) =>
        {
            labelTotalBet.text = (newValue * spinnerBet.CurrentValue).ToStringLocale();
            spinnerBet.TryEnableButtons();
        };
        // Accepts a line count only if lines × current bet fits the coins and stays within any
        // blocked cap, e.g. 500 coins at bet 20 accepts 25 lines (500) and rejects 30 (600).
        spinnerLines.NewValueValidator += (long newValue) =>
        {
            return (newValue * spinnerBet.CurrentValue <= gameClient.Player.UserVariables.Coins && (blockedMaxLines == -1 || !(newValue > blockedMaxLines)));
        };
        spinnerLines.Values = lines;

        spinnerBet.CycleRight = false;
        spinnerBet.CycleLeft = false;
        spinnerBet.OnValueChanged += (long newValue) =>
        {
            labelTotalBet.text = (newValue * spinnerLines.CurrentValue).ToStringLocale();
            spinnerLines.TryEnableButtons();
        };
        spinnerBet.NewValueValidator += (long newValue) =>
        {
            return (newValue * spinnerLines.CurrentValue <= gameClient.Player.UserVariables.Coins && (blockedMaxBet == -1 || !(newValue > blockedMaxBet)));
        };
    }

    public void Init(WidgetGameSpinMachine newSpinMachine,
                     SlotMachine newSlotMachine)
    {
        spinMachine = newSpinMachine;
        slotMachine = newSlotMachine;
    }

    /// <summary>
    /// Needs playerStatus to be set already, because DefaultBet is read at once. The lines loop
    /// tries indices from min(max lines, DefaultBet) − 1 downward and keeps the first one the
    /// validator accepts.
    /// </summary>
    public void ProcessSlotWelcome(ISFSObject obj)
    {
        // Set by default the maximum lines.
        long maxLines = Math.Min(spinnerLines.MaxValue, playerStatus.DefaultBet);
        for (int i = (int)maxLines - 1; i >= 0; i--)
        {
            if (spinnerLines.TryUpdateValue(i))
            {
                break;
            }
        }

        // Set by default the maximum possible Bet.
        int newBet = (int)(playerStatus.DefaultBet / maxLines);

        long minBetDiff = 10000000;
        // Walks the ascending bet list until the distance starts growing, then takes the previous
        // entry as the closest; past the last entry it counts as growing, so the highest bet is
        // taken when the distance only shrinks.
        for (int j = 0; j <= spinnerBet.Values.Length; j++)
        {
            // Example: bets [10, 20, 50, 100] with target 30 give distances 20, 10, then 40. The
            // walk stops at 50, and UpdateSpinnerBet(1) picks 20.
            long betDiff = j < spinnerBet.Values.Length ? Mathf.Abs(spinnerBet.Values[j] - newBet) : long.MaxValue;
            if (betDiff > minBetDiff)
            {
                UpdateSpinnerBet(j - 1);
                break;
            }
            minBetDiff = betDiff;
        }

        UpdateBottomBar(true);
    }

    /// <summary>
    /// Tries bet index i and then each lower one. If no bet fits the coins, it lowers the line
    /// count one step at a time and retries the lowest bet after each step. It returns false when
    /// no combination passes the validators.
    /// </summary>
    private bool UpdateSpinnerBet(int i)
    {
        for (; i >= 0; i--)
        {
            if (spinnerBet.TryUpdateValue(i))
            {
                return true;
            }
        }

        i = spinnerLines.CurrentValueIndex - 1;
        while (i >= 0)
        {
            if (spinnerLines.TryUpdateValue(i))
            {
                if (spinnerBet.TryUpdateValue(0))
                {
                    return true;
                }
            }
            i--;
        }

        return false;
    }

    public void UpdatePlayerStatus(PlayerStatus playerStatus, bool isCarrouselRunning)
    {
        this.playerStatus = playerStatus;
        // The bet list is taken from the first status only; later statuses leave it unchanged.
        if (spinnerBet.Values.Length == 0)
        {
            UpdateSliderBetValues();
        }

        // When idle, spin is enabled and the other controls wait until the carousel stops. A
        // non-idle status with the carousel running still enables spin. Any other status changes
        // nothing and leaves the received flag as it was.
        if (playerStatus.State == PlayerStatus.STATE_IDLE)
        {
            SetPlayerStatusReceived(true);
            EnableButtons(true, !isCarrouselRunning);
        }
        else if (isCarrouselRunning)
        {
            SetPlayerStatusReceived(true);
            EnableButtons(true, false);
        }
    }

    private void UpdateSliderBetValues()
    {
        spinnerBet.Values = playerStatus.BetAmounts;
    }

    public void UpdateBottomBar(bool spin)
    {
        spinText.SetSprite(spin ? "SpinTxt" : "StopTxt");

        // Switching back to the spin label while idle restores every control and lets a held
        // button or pending auto-spins continue.
        if (spin && playerStatus.State == PlayerStatus.STATE_IDLE)
        {
            EnableButtons(true, true);
            RecheckAutoSpin();
        }
    }

    public void EnableButtons(bool enableSpin, bool enableAll)
    {
        if (enableSpin)
        {
            buttonSpin.Enable();
        }
        else
        {
            buttonSpin.Disable();
        }
        if (enableAll)
        {
            buttonLobby.Enable();
            buttonShop.Enable();
            buttonPayTable.Enable();
            buttonMaxLines.Enable();
            // The spinners go through TryEnableButtons rather than a plain enable, so their own
            // checks still decide which arrows become active.
            spinnerBet.TryEnableButtons();
            spinnerLines.TryEnableButtons();
        }
        else
        {
            buttonLobby.Disable();
            buttonShop.Disable();
            buttonPayTable.Disable();
            buttonMaxLines.Disable();
            spinnerBet.DisableButtons();
            spinnerLines.DisableButtons();
        }
    }

    private void MaxLines()
    {
        // Raises the line count to the highest value the validator allows and spins right away.
        spinnerLines.TryUpdateMaxPossibleValue();
        Spin();
    }

    private void Spin()
    {
        if (IsActive)
        {
            // If no status has arrived yet, a touch asks the server for the slot welcome instead
            // of spinning. If a status exists but the received flag is off, the touch is ignored.
            if (playerStatus == null)
            {
                locoSlotsGameClient.RequestSlotWelcome();
            }
            else if (playerStatusReceived)
            {
                LocoSlotsShouter.ShoutStatic(LocoSlotsShouter.LSSoundKeys.CollectDiamonds);

                StartCoroutine(spinMachine.SendSpinStop());
            }
        }
    }

    private void OnBeginSpin()
    {
        Spin();
    }

    public void RecheckAutoSpin()
    {
        if (buttonSpin.Selected || autoSpin.RemainingSpins > 0)
        {
            // Invoke finds the method by its string name, so renaming AutoSpin would stop
            // auto-spins without a compile error. The delay is 0.8 s with turbo checked and 0.5 s
            // otherwise.
            Invoke("AutoSpin", IsCheckBoxTurboSpinChecked() ? 0.8f : 0.5f);
        }
    }

    private void AutoSpin()
    {
        Spin();
        autoSpin.SpinLaunched();
    }

    public long GetBetValue()
    {
        return spinnerBet.CurrentValue;
    }

    public long GetLinesValue()
    {
        return spinnerLines.CurrentValue;
    }

    public void UpdateTotalWin(long spinTotalPrize)
    {
        labelTotalWin.text = spinTotalPrize.ToStringLocale();
    }

    public void SetPlayerStatusReceived(bool playerStatusReceived)
    {
        this.playerStatusReceived = playerStatusReceived;
    }

    private void OpenPaytable()
    {
        string roomName = locoSlotsGameClient.GetRoomName();
        OpenPopup<PopupPaytable>("LocoSlots/Prefabs/Popups", (PopupPaytable p) =>
        {
            p.Init(roomName, 1, slotMachine);
        });
    }

    private void OpenShop()
    {
        gameClient.RequestCurrencyPacks(CurrencyType.Coins);
    }

    /// <summary>
    /// Freezes the current bet and lines as upper limits for both validators; passing false clears
    /// both caps back to -1.
    /// </summary>
    public void BlockMaxBet(bool block)
    {
        blockedMaxBet = block ? GetBetValue() : -1;
        blockedMaxLines = block ? GetLinesValue() : -1;
    }

    public bool IsCheckBoxTurboSpinChecked()
    {
        return checkBoxTurboSpin.IsChecked();
    }

    public bool HasRemainingAutoSpins()
    {
        return autoSpin.RemainingSpins > 0;
    }
}
