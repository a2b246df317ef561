/*
 * Fills up to seven prize rows from a prize list.
 */
using UnityEngine;
using System.Collections.Generic;

public class WidgetGameTournamentPrizes : TaldaRio.WidgetContainer
{
	private List<GameObject> listPrizes;

	protected override void OnAwake(){
		base.OnAwake ();
		listPrizes = new List<GameObject> ();
		for (int i = 1; i <= 7; i++) {
			listPrizes.Add(GetChildGameObject ("WidgetTournamentPlacesPrizes" + i));
		}
	}

	public void UpdatePrizes(List<TournamentPrize> prizes){
		// Row i shows prize i while the list lasts, e.g. three prizes fill rows 1 to 3 and hide
		// the other four; prizes past the seventh are not shown.
		for (int i = 0; i < listPrizes.Count; i++) {
			if (prizes.Count > i) {
				listPrizes [i].SetActive (true);
				listPrizes [i].GetComponent<WidgetGameTournamentPrizesPlace> ().UpdatePrizes (prizes [i]);
			} else {
				listPrizes [i].SetActive (false);
			}
		}
	}
}
