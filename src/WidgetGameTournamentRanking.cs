/*
 * Shows a three-row window of the ranking around the local player.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WidgetGameTournamentRanking : TaldaRio.WidgetContainer
{
	private List<GameObject> rankingPlayers;

	protected override void OnAwake(){
		base.OnAwake ();
		rankingPlayers = new List<GameObject> ();
		for (int i = 1; i <= 3; i++) {
			rankingPlayers.Add (GetChildGameObject ("WidgetTournamentRankingPlayer" + i));
		}
	}

	public void UpdateRanking(List<TournamentPlayer> ranking){
		int posUser = ranking.FindIndex (x => x.Id.Equals (gameClient.GetPlayerTalsavikId ()));
		// Trace: with ten entries and the user at index 5, rows show 4-6; at index 9 (the last)
		// 7-9; at index 0, 0-2. A user who is not found gives -1, which is clamped to 0 and shows
		// the top three.
		int posIniRanking = posUser - 1;
		if (posUser == ranking.Count - 1) {
			posIniRanking --;
		} else if (posUser == 0) {
			posIniRanking = 0;
		}
		posIniRanking = posIniRanking >= 0 ? posIniRanking : 0;
		for (int i = 0; i < rankingPlayers.Count; i++) {
			int indexPlayerRanking = i + posIniRanking;
			// Rows past the end of a short ranking are hidden.
			if (ranking.Count > indexPlayerRanking) {
				rankingPlayers [i].SetActive (true);
				rankingPlayers [i].GetComponent<WidgetGameTournamentRankingPlayer> ()
					.UpdateRanking (ranking [indexPlayerRanking].Id, ranking [indexPlayerRanking].Position, ranking [indexPlayerRanking].WonCoins);
			} else {
				rankingPlayers [i].SetActive (false);
			}
		}
	}
}
