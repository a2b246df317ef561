/*
 * Fills the tournament-end popup: the player's own line comes from finding their id in ranking,
 * and winners fill the WinnerN rows in list order.
 */
using System.Collections.Generic;
using TaldaRio;
using TaldaRio.Extensions;

/// <summary>End of a slot tournament: name, pot, the player's position and prize, and the winners on rows Winner1..WinnerN.</summary>
public class PopupGameTournamentEnd : Popup
{
    public void Init(Tournament tournament, List<TournamentPlayer> winners, List<TournamentPlayer> ranking)
    {
        LocoSlotsGameClient locoSlotsGameClient = gameClient as LocoSlotsGameClient;

        GetChildLabel("LabelTournamentName").text = tournament.Name;
        GetChildLabel("LabelPot").text = tournament.Pot.ToStringLocale();

        TournamentPlayer me = ranking.Find(p => p.Id == gameClient.GetPlayerTalsavikId());
        // A player missing from ranking sees "-" and a prize of 0.
        GetChildLabel("LabelPosition").text = me != null ? "#" + me.Position : "-";
        GetChildLabel("LabelPlayerPrize").text = (me != null ? me.Prize : 0L).ToStringLocale();

        // Rows continue until a WinnerN child is missing, so the layout sets how many rows exist;
        // for example, five rows and three winners hides Winner4 and Winner5.
        for (int i = 1; GetChildGameObject("Winner" + i) != null; i++)
        {
            UnityEngine.GameObject row = GetChildGameObject("Winner" + i);
            row.SetActive(i <= winners.Count);
            if (i > winners.Count) continue;
            TournamentPlayer winner = winners[i - 1];
            // A winner without a NickName falls back to GetBotName on its id.
            GetChildWidget<tk2dTextMesh>("LabelName", row).text = winner.NickName ?? locoSlotsGameClient.GetBotName(winner.Id);
            GetChildWidget<tk2dTextMesh>("LabelPoints", row).text = winner.WonCoins.ToStringLocale();
            GetChildWidget<tk2dTextMesh>("LabelPrize", row).text = winner.Prize.ToStringLocale();
        }
    }
}
