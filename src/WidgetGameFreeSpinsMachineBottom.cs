/*
 * Fills the free-spins bottom bar. UpdatePlayerStatus copies the bet, line count and remaining
 * free spins from PlayerStatus. UpdateTotalWin shows the win so far, and ResetBottom puts the win
 * back to zero.
 */
using UnityEngine;
using TaldaRio;
using TaldaRio.Extensions;

public class WidgetGameFreeSpinsMachineBottom : WidgetContainer
{
    LocoSlotsGameClient locoSlotsGameClient;
    tk2dTextMesh labelBetValue, labelLinesValue, labelFreeSpinsRemaining, labelWinValue;

    protected override void OnAwake()
    {
        base.OnAwake();

        labelBetValue = GetChildLabel("LabelBetValueFreeSpins");
        labelLinesValue = GetChildLabel("LabelLinesValueFreeSpins");
        labelFreeSpinsRemaining = GetChildLabel("LabelFreeSpinsValue");
        labelWinValue = GetChildLabel("LabelWinValueFreeSpins");
    }

    public void UpdatePlayerStatus(PlayerStatus playerStatus)
    {
        labelBetValue.text = playerStatus.ScatterBet.ToStringLocale();
        labelLinesValue.text = playerStatus.ScatterLines.ToString();
        labelFreeSpinsRemaining.text = playerStatus.ScatterAmount.ToString();
    }

    public void UpdateTotalWin(long spinTotalPrize)
    {
        labelWinValue.text = spinTotalPrize.ToStringLocale();
    }

    public void ResetBottom()
    {
        // Only the win label is reset; bet, lines and remaining spins keep their last values until
        // UpdatePlayerStatus runs.
        labelWinValue.text = "0";
        labelWinValue.text = "0";
    }
}
