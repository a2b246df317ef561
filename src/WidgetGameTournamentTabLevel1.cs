/*
 * First tab: shows the tournament name, countdown and prize pool, plus either the player's ranking
 * window or the pre-ranking progress view, with exactly one of those two active.
 */
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameTournamentTabLevel1 : WidgetGameTournamentTab
{
	private GameObject tournamentPre;
	private GameObject tournamentRanking;

	private tk2dTextMesh labelTournamentName;

	private TaldaRio.TimerWidget timerWidgetRemainingTime;

	private tk2dTextMesh labelPricePoolValue;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		tournamentPre = GetChildGameObject ("TournamentPre");
		tournamentRanking = GetChildGameObject ("TournamentRanking");

		labelTournamentName = GetChildLabel ("LabelTournamentName");

		timerWidgetRemainingTime = GetChildWidget<TaldaRio.TimerWidget> ("TimerWidgetRemainingTime");

		labelPricePoolValue = GetChildLabel ("LabelPricePoolValue");
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		// Starts on the pre-ranking view until a server update says the player is ranked.
		ShowRanking (false);
	}

	public void InitButtonMoreTouched(TaldaRio.Button.OnTouchedDelegate buttonMoreDelegate){
		// Assignment replaces any earlier handler on the button.
		GetChildButton ("ButtonMore").OnTouched = buttonMoreDelegate;
	}

	public void UpdateTournamentInfo(Tournament tournamentInfo){
		labelTournamentName.text = tournamentInfo.Name;
		long startTime = TimeUtils.CurrentTimeMillis();
		// The countdown runs from now until now plus the remaining time minus the client's time
		// offset, e.g. 60000 remaining with an offset of 2000 ends 58000 ms from now.
		timerWidgetRemainingTime.Init(TaldaRio.TimerWidget.TimerMode.CountDown, startTime, startTime + (tournamentInfo.RemainingTime - gameClient.TimeOffset), TaldaRio.TimerWidget.ProgressDirection.Right);
		labelPricePoolValue.text = tournamentInfo.Pot.ToStringLocale ();
	}

	public void UpdateRanking(TournamentPlayer player, System.Collections.Generic.List<TournamentPlayer> ranking, Tournament tournamentInfo){
		if (player.IsRanking) {
			ShowRanking (true);
			tournamentRanking.GetComponent<WidgetGameTournamentRanking> ().UpdateRanking(ranking);
		} else {
			ShowRanking (false);
			// Progress is measured against the tournament's MinToEnter.
			tournamentPre.GetComponent<WidgetGameTournamentRankingPre> ().UpdateInfo(player.WonCoins, tournamentInfo.MinToEnter);
		}
	}

	private void ShowRanking(bool showRanking){
		tournamentRanking.SetActive (showRanking);
		tournamentPre.SetActive (!showRanking);
	}
}
