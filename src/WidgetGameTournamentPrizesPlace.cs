/*
 * Writes one prize row: its place or place range and the locale-formatted prize amount.
 */
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameTournamentPrizesPlace : TaldaRio.WidgetContainer
{
	private tk2dTextMesh labelPlace;
	private tk2dTextMesh labelPrize;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		labelPlace = GetChildLabel ("LabelPlace");
		labelPrize = GetChildLabel ("LabelPrize");
	}

	public void UpdatePrizes(TournamentPrize prize){
		labelPlace.text = "#" + prize.MinPosition;
		// A range shows as "#4 TO #10" and a single place as just "#1".
		if (prize.MaxPosition != prize.MinPosition) {
			labelPlace.text += " TO #" + prize.MaxPosition;
		}
		labelPrize.text = prize.Prize.ToStringLocale();
	}
}
