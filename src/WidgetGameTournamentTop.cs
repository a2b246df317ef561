/*
 * Fills three podium rows with the first three ranking entries and their prizes.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetGameTournamentTop : TaldaRio.WidgetContainer
{
	private List<GameObject> topPlayers;

	protected override void OnAwake(){
		base.OnAwake ();
		topPlayers = new List<GameObject> ();
		for (int i = 1; i <= 3; i++) {
			topPlayers.Add (GetChildGameObject ("WidgetTournamentTopPlayer" + i));
		}
	}

	public void UpdateTop(List<TournamentPlayer> ranking, List<TournamentPrize> prizes){
		for (int i = 0; i < topPlayers.Count; i++) {
			// Rows beyond a ranking shorter than three entries are hidden.
			if (ranking.Count > i) {
				topPlayers [i].SetActive (true);
				// The prize is the entry whose place range holds the player's position, e.g. a 2-5
				// entry for position 3; if nothing matches, 0 is shown.
				TournamentPrize playerPrize = prizes.Find (x => x.MinPosition <= ranking [i].Position && x.MaxPosition >= ranking [i].Position);
				long playerWonCoins = playerPrize == null ? 0 : playerPrize.Prize;
				topPlayers [i].GetComponent<WidgetGameTournamentTopPlayer> ()
					.UpdateRanking (ranking [i].Id, ranking[i].NickName, ranking [i].WonCoins, playerWonCoins);
			} else {
				topPlayers [i].SetActive (false);
			}
		}
	}
}
