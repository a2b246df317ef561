/*
 * Runs the two free-spin popups. ShowStart shows the number of spins awarded, and ShowEnd shows
 * the total won with a publish checkbox. Either popup closes by its button or, if requested, after
 * 3 seconds; that raises OnCloseStart or OnCloseEnd. TotalPrice and TotalFreeSpins keep the last
 * values shown, and IsPublishChecked reads the checkbox.
 */
using UnityEngine;

using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameFreeSpins : WidgetContainer
{
    public delegate void OnCloseDelegate(WidgetGameFreeSpins gameFreeSpins);
    public OnCloseDelegate OnCloseStart;
    public OnCloseDelegate OnCloseEnd;

    tk2dSprite widgetFreeSpinsStart;
    tk2dTextMesh labelNumSpinsStart;
    Button buttonStartFreeSpins;
    tk2dSprite widgetFreeSpinsEnd;
    tk2dTextMesh labelTotalWinEnd;
    tk2dTextMesh labelTotalSpinsEnd;
    Button buttonCloseFreeSpins;
    CheckBox checkBoxPublish;

    /// <summary>
    /// Reset to 0 by ShowStart and set by ShowEnd.
    /// </summary>
    public long TotalPrice { get; private set; }
    public long TotalFreeSpins { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        widgetFreeSpinsStart = GetChildSprite("WidgetFreeSpinsStart");
        labelNumSpinsStart = GetChildLabel("LabelNumSpinsStart");
        buttonStartFreeSpins = GetChildButton("ButtonStartFreeSpins");
        widgetFreeSpinsEnd = GetChildSprite("WidgetFreeSpinsEnd");
        labelTotalWinEnd = GetChildLabel("LabelTotalWinEnd");
        labelTotalSpinsEnd = GetChildLabel("LabelTotalSpinsEnd");
        buttonCloseFreeSpins = GetChildButton("ButtonCloseFreeSpins");
        checkBoxPublish = GetChildCheckBox("CheckBoxSendFreeSpins");

        widgetFreeSpinsStart.SetActive(false);
        widgetFreeSpinsEnd.SetActive(false);
    }

    protected override void OnStart()
    {
        base.OnStart();

        // Both popup buttons go through the same close methods as the timers.
        buttonStartFreeSpins.OnTouched = (_) =>
        {
            CloseStart();
        };

        buttonCloseFreeSpins.OnTouched = (_) =>
        {
            CloseEnd();
        };

        TotalPrice = 0L;
        TotalFreeSpins = 0L;
    }

    /// <summary>
    /// Stores the totals even when show is false, but changes the labels only when showing. The
    /// spin count is also written to the end popup's label, which ShowEnd leaves alone.
    /// </summary>
    public void ShowStart(bool show, long numSpins, bool autoClose)
    {
        TotalPrice = 0L;
        TotalFreeSpins = numSpins;
        if (show)
        {
            labelNumSpinsStart.text = numSpins.ToString();
            labelTotalSpinsEnd.text = numSpins.ToString();
        }
        widgetFreeSpinsStart.SetActive(show);

        // The 3-second close is scheduled only when the popup is both shown and auto-closing.
        if (autoClose)
        {
            if (show)
                Invoke("CloseStart", 3.0f);
        }
    }

    private void CloseStart()
    {
        // Called by name through Invoke, so renaming breaks the timed close; throws if no handler
        // is set. A close by the button cancels the timed one, so the handler runs once.
        CancelInvoke("CloseStart");
        OnCloseStart(this);
    }

    /// <summary>
    /// Stores the price, fills the win label and re-checks the publish box on every call, even when
    /// hidden.
    /// </summary>
    public void ShowEnd(bool show, long price, bool autoClose)
    {
        TotalPrice = price;
        labelTotalWinEnd.text = price.ToStringLocale();
        checkBoxPublish.SetChecked(true, true);

        if (show)
        {
            // A zero win uses the no-coins background and hides both total labels.
            widgetFreeSpinsEnd.SetSprite(price != 0 ? "End_Background" : "End_No_coins_Background");
            labelTotalWinEnd.SetActive(price != 0);
            labelTotalSpinsEnd.SetActive(price != 0);
        }
        widgetFreeSpinsEnd.SetActive(show);

        if (autoClose)
        {
            if (show)
                Invoke("CloseEnd", 3.0f);
        }
    }

    /// <summary>
    /// Works like CloseStart: it cancels the pending timed close so OnCloseEnd runs once; it must
    /// not be null.
    /// </summary>
    private void CloseEnd()
    {
        CancelInvoke("CloseEnd");
        OnCloseEnd(this);
    }

    public bool IsPublishChecked()
    {
        return checkBoxPublish.IsChecked();
    }
}
