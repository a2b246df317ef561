/*
 * Base widget for a bonus game screen that keeps the running total win on a label and plays server
 * results. InitBonus builds the slot machine from the room's "sm" variable and resets the total.
 * ProcessBonusStatus stores each incoming status and, when the widget is active and a result
 * exists, plays it through UpdateResult. Subclasses fill in UpdateResultPrize, Reconnect,
 * UpdateBonusOptions and ShowRemainingRewards, and call UpdateCoins to move the total and show the
 * coin popup.
 */
using System.Collections;
using UnityEngine;
using Sfs2X.Entities.Data;
using BrineTiaGames;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameBonus : WidgetContainer
{
    protected LocoSlotsGameClient locoSlotsGameClient;

    protected tk2dTextMesh labelTotalWin;

    private Button buttonInfo;

    protected BonusStatus bonusStatus = null;
    protected PlayerStatus playerStatus;
    protected SlotMachine slotMachine;
    protected long totalWin;
    protected long bet;
    /// <summary>
    /// Payout factor looked up in LoadBonusData; it stays 1 unless the prize's slot object is a
    /// bonus symbol.
    /// </summary>
    protected long multiplier = 1;
    /// <summary>
    /// Starts true, so a result that arrives before ActivateBonus is replayed in full as a
    /// reconnection; ActivateBonus or the end of that replay clears it.
    /// </summary>
    protected bool reconnectingToBonus = true;

    protected override void OnAwake()
    {
        base.OnAwake();

        locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        // Balance
        labelTotalWin = GetChildLabel("LabelTotalWinValue");

        // Info
        buttonInfo = GetChildButton("ButtonInfo");

        // Status
        bonusStatus = null;
        playerStatus = null;
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Info
        buttonInfo.OnTouched = _ =>
        {
            OpenInfo();
        };
    }

    public virtual void InitBonus(long bet)
    {
        slotMachine = new SlotMachine(gameClient.GetGameRoomVariables("sm"));
        this.bet = bet;

        ResetBalance();
    }

    public virtual void ActivateBonus()
    {
        reconnectingToBonus = false;
    }

    public void LoadBonusData()
    {
        if(bonusStatus != null)
        {
            // Before any pick the total shows the initial pot; after one, the server's running
            // total.
            totalWin = bonusStatus.Result == null ? bonusStatus.InitialPot : bonusStatus.Result.TotalWinCoins;
            UpdateBalance();

            SlotMachine slotMachine = new SlotMachine(gameClient.GetGameRoomVariables("sm"));
            SlotObject slotObject = slotMachine.GetSlotObject(bonusStatus.SlotPrize.Id);

            if (slotObject != null && slotObject.Type == SlotObjectType.Bonus)
            {
                // The prize amount is one-based: Amount 3 selects Pt[2].
                multiplier = slotObject.Pt[bonusStatus.SlotPrize.Amount - 1];
            }
        }
        else
        {
            // With no status yet, nothing is loaded here; the status is requested instead.
            locoSlotsGameClient.RequestBonusStatus();
        }
    }

    public IEnumerator ProcessBonusStatus(ISFSObject obj)
    {
        bonusStatus = new BonusStatus(obj);

        UpdateBonusOptions();

        // An inactive widget only stores the status and refreshes its options; no result is
        // played.
        if (gameObject.activeSelf && bonusStatus.Result != null)
        {
            yield return StartCoroutine(UpdateResult());
        }
        yield return null;
    }

    IEnumerator UpdateResult()
    {
        if (bonusStatus.Result != null)
        {
            if (reconnectingToBonus)
            {
                Reconnect();
                // On reconnection each past prize is replayed in order without animation to
                // rebuild the board; otherwise only the newest prize is played, animated.
                for(int i = 0; i < bonusStatus.Result.Prizes.Length; i++)
                {
                    yield return StartCoroutine(UpdateResultPrize(bonusStatus.Result.Prizes[i], false));
                }
                reconnectingToBonus = false;
            }
            else
            {
                yield return StartCoroutine(UpdateResultPrize(bonusStatus.Result.LastPrize));
            }
        }
    }

    protected virtual IEnumerator UpdateResultPrize(BonusGamePrize lastPrize, bool anim = true)
    {
        yield return null;
    }

    protected virtual void Reconnect()
    {
    }

    protected virtual void UpdateBonusOptions()
    {
    }

    protected virtual void ShowRemainingRewards()
    {
    }

    protected virtual void PlayEndBonusSFX()
    {
        gameClient.Shouter.Shout(LocoSlotsShouter.LSSoundKeys.GameOver);
    }

    public IEnumerator ShowEndBonus()
    {
        // Rewards
        ShowRemainingRewards();

        PlayEndBonusSFX();

        yield return new WaitForSeconds(3);
    }

    public void UpdatePlayerStatus(ISFSObject obj)
    {
        playerStatus = new PlayerStatus(obj);
    }

    protected IEnumerator UpdateCoins(long totalWon, long price, bool anim = true)
    {
        // totalWin is overwritten before the popup, so callers must compute price from the old
        // total first.
        totalWin = totalWon;

        // The popup is skipped for zero or negative gains and when anim is false; the label
        // updates in every case.
        if (price > 0)
        {
            // Coin counter
            if (anim)
            {
                yield return StartCoroutine(ShowWinCoins(price));
            }
        }

        UpdateBalance();
    }

    IEnumerator ShowWinCoins(long price)
    {
        OpenPopup<PopupGameWinCoins>("LocoSlots/Prefabs/Popups", p => p.Init(price, 2, labelTotalWin.transform.position));
        yield return new WaitForSeconds(1.8f);
    }

    void ResetBalance()
    {
        totalWin = bonusStatus == null || bonusStatus.Result == null ? 0 : bonusStatus.Result.TotalWinCoins;
        UpdateBalance();
    }

    void UpdateBalance()
    {
        labelTotalWin.text = totalWin.ToStringLocale();
    }

    void OpenInfo()
    {
        string roomName = locoSlotsGameClient.GetRoomName();
        OpenPopup<PopupPaytable>("LocoSlots/Prefabs/Popups", p => p.Init(roomName, 3, slotMachine));
    }
}
