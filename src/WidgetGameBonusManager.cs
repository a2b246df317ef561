/*
 * Drives the bonus round around one game-specific bonus widget, chosen from the room's "bonus"
 * config "type" (single page by default) and created under the WidgetBonus node. InitBonus shows
 * the start panel and keeps Play disabled until a status arrives; OnReceivedBonusStatus stores the
 * status, forwards it to the child widget and enables Play. PlayBonus and EndBonus swap the start,
 * game and end panels while the lateral bands are closed, then reopen them.
 */
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using BrineTiaGames;
using TaldaRio;
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameBonusManager : WidgetContainer
{
    public OnCloseDelegate OnClose;

    public GameObject WidgetBonusSinglePage;
    public GameObject WidgetBonusMultiPage;
    public GameObject WidgetBonusMultiLineSimple;

    tk2dSprite widgetStart;
    Button buttonPlay;

    GameObject virtualWidgetBonus;
    WidgetGameBonus widgetGameBonus;

    tk2dSprite widgetEnd;
    Button buttonClose;

    tk2dTextMesh labelTotalWinEnd;
    tk2dTextMesh labelTotalRoomsUnlocked;

    /// <summary>
    /// Null until the first status arrives; InitBonus uses this to decide whether Play starts
    /// disabled.
    /// </summary>
    protected BonusStatus bonusStatus = null;
    WidgetGameLateralBands widgetGameLateralBands;

    BonusType bonusType;
    Hashtable bonusConfig;

    protected override void OnAwake()
    {
        base.OnAwake();

        widgetStart = GetChildSprite("WidgetStart");
        buttonPlay = GetChildButton("ButtonPlay");
        virtualWidgetBonus = GetChildGameObject("WidgetBonus");
        widgetEnd = GetChildSprite("WidgetEnd");
        buttonClose = GetChildButton("ButtonClose");
        labelTotalWinEnd = GetChildLabel("LabelTotalWinEnd");
        labelTotalRoomsUnlocked = GetChildLabel("LabelTotalRoomsUnlocked");

        widgetGameLateralBands = GetWidget<WidgetGameLateralBands>("WidgetGameLateralBands");
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Reset on start, so Play stays disabled until a status arrives after this point.
        bonusStatus = null;

        // Play
        buttonPlay.OnTouched = _ =>
            {
                StartCoroutine(PlayBonus());
            };

        // Close
        buttonClose.OnTouched = _ =>
        {
            OnClose.Invoke(this);
        };

        // Instantiate specific Bonus object
        bonusConfig = LocoSlotsGameClient.GetCurrentRoomDict("bonus", new Hashtable());
        bonusType = bonusConfig.GetEnum("type", BonusType.SinglePageBonus);

        // Each enum value maps to its own prefab; the instance is parented to the WidgetBonus node
        // and its WidgetGameBonus component runs the round.
        switch(bonusType)
        {
            case BonusType.SinglePageBonus:
                widgetGameBonus = InstantiateObject(WidgetBonusSinglePage, virtualWidgetBonus.transform).GetComponent<WidgetGameBonus>();
                break;
            case BonusType.MultiLineSimpleBonus:
                widgetGameBonus = InstantiateObject(WidgetBonusMultiLineSimple, virtualWidgetBonus.transform).GetComponent<WidgetGameBonus>();
                break;
            case BonusType.MultiPage:
                widgetGameBonus = InstantiateObject(WidgetBonusMultiPage, virtualWidgetBonus.transform).GetComponent<WidgetGameBonus>();
                break;
        }
    }

    public IEnumerator OnReceivedBonusStatus(ISFSObject obj)
    {
        yield return StartCoroutine(ProcessBonusStatus(obj));
    }

    public virtual void InitBonus(long bet)
    {
        widgetStart.SetActive(true);
        widgetEnd.SetActive(false);

        if (bonusStatus == null)
        {
            // Enabled again in ProcessBonusStatus once a status arrives while the start panel is
            // visible.
            buttonPlay.Disable();
        }

        widgetGameBonus.InitBonus(bet);
    }

    public virtual IEnumerator EndBonus()
    {
        widgetStart.SetActive(false);

        yield return StartCoroutine(widgetGameBonus.ShowEndBonus());

        // Copies the already formatted text of the LabelTotalWinValue label, so the end panel
        // matches the in-game counter.
        labelTotalWinEnd.text = GetChildLabel("LabelTotalWinValue").text;
        switch (bonusType)
        {
            case BonusType.MultiPage:
                labelTotalRoomsUnlocked.text = bonusStatus.Custom.ContainsKey("line") ?  (bonusStatus.Custom.GetInt("line") + 1).ToString() : string.Empty;
                break;
        }

        // The end panel is switched on only while the bands are closed, hiding the change.
        yield return StartCoroutine(widgetGameLateralBands.CloseLateralSprites());

        widgetEnd.SetActive(true);

        yield return StartCoroutine(widgetGameLateralBands.OpenLateralSprites());
    }

    IEnumerator PlayBonus()
    {
        // Panels change and the bonus is loaded and activated while the bands are closed.
        yield return StartCoroutine(widgetGameLateralBands.CloseLateralSprites());

        widgetStart.SetActive(false);
        widgetEnd.SetActive(false);

        widgetGameBonus.LoadBonusData();
        widgetGameBonus.ActivateBonus();

        yield return StartCoroutine(widgetGameLateralBands.OpenLateralSprites());
    }

    /// =============================================================================================
    /// BONUS STATUS
    /// =============================================================================================
    IEnumerator ProcessBonusStatus(ISFSObject obj)
    {
        bonusStatus = new BonusStatus(obj);

        // Started without waiting, so Play can be enabled while the widget is still playing the
        // result.
        StartCoroutine(widgetGameBonus.ProcessBonusStatus(obj));

        // Play is enabled only while the start panel shows; during play or at the end its state is
        // left as it is.
        if (widgetStart.IsActive())
        {
            buttonPlay.Enable();
        }
        yield return null;
    }

    public void UpdatePlayerStatus(ISFSObject obj)
    {
		// A player status that arrives before the bonus widget exists is dropped.
		if(widgetGameBonus != null)
		{
			widgetGameBonus.UpdatePlayerStatus(obj);
		}
    }

    public enum BonusType
    {
        SinglePageBonus = 0,
        MultiLineSimpleBonus = 1,
        MultiPage = 2,
    }

    public struct StyleConfig
    {
        public Color PrimaryColor;
        public Color SecundaryColor;
        public Color SpecialPrimaryColor;
        public Color SpecialSecundaryColor;

        /// <summary>
        /// Colors come from the "normal" and "special" sub-tables; normal falls back to white text
        /// and gray shadow, and each special color falls back to the matching normal one.
        /// </summary>
        public StyleConfig(Hashtable hash)
        {
            Hashtable normal = hash.GetHash("normal", new Hashtable());
            this.PrimaryColor = normal.GetColor("font_color", Color.white);
            this.SecundaryColor = normal.GetColor("shadow_color", Color.gray);

            Hashtable special = hash.GetHash("special", new Hashtable());
            this.SpecialPrimaryColor = special.GetColor("font_color", PrimaryColor);
            this.SpecialSecundaryColor = special.GetColor("shadow_color", SecundaryColor);
        }
    }

    public delegate void OnCloseDelegate(WidgetGameBonusManager gameBonus);
}
