/*
 * Drives a three-tab sliding tournament panel from server messages. Each tournament info message
 * is parsed into tournament, player, prize and ranking objects, which are then handed to the three
 * tab widgets. A finish message closes the panel and opens an end-of-tournament popup. Init runs
 * from OnStart. It computes the opened position of each tab and the matching stops of the
 * open/close button, then wires the tab buttons so that tab 2 and tab 3 can only open in sequence.
 * The button's IsOpened flag is the shared panel state that the open and close steps read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TaldaRio.Extensions;

public class WidgetGameTournament : TaldaRio.WidgetContainer
{
	private WidgetGameTournamentButtonOpenClose buttonOpenClose;
	private WidgetGameTournamentTabLevel1 tabLevel1;
	private WidgetGameTournamentTabLevel2 tabLevel2;
	private WidgetGameTournamentTabLevel3 tabLevel3;

	private GameObject content;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		buttonOpenClose = GetChildWidget<WidgetGameTournamentButtonOpenClose>("ButtonOpenClose");
		tabLevel1 = GetChildWidget<WidgetGameTournamentTabLevel1>("TabLevel1");
		tabLevel2 = GetChildWidget<WidgetGameTournamentTabLevel2>("TabLevel2");
		tabLevel3 = GetChildWidget<WidgetGameTournamentTabLevel3>("TabLevel3");

		content = GetChildGameObject("GameTournamentContent");
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		buttonOpenClose.OnTouched = delegate (TaldaRio.Button b) {
			ShowHideTournament();
		};
		Init ();
	}

	protected override void RegisterServerCommands ()
	{
		base.RegisterServerCommands ();
		SubscribeToServerExtension ("slotTournament.info", OnReceivedTournamentInfo);
		SubscribeToServerExtension ("slotTournament.finish", OnReceivedTournamentFinish);
	}
		
	private void OnReceivedTournamentInfo(ISFSObject obj){
		Tournament tournamentInfo = new Tournament (obj.GetSFSObject ("tournament"));
		TournamentPlayer player = new TournamentPlayer (obj.GetSFSObject ("player"));
		List<TournamentPrize> prizes = GetTournamentPrizes (obj.GetSFSArray ("prizes"));
		List<TournamentPlayer> ranking = GetTournamentPlayers (obj.GetSFSArray ("ranking"));
		tabLevel1.UpdateTournamentInfo (tournamentInfo);
		tabLevel1.UpdateRanking (player, ranking, tournamentInfo);
		// Tabs 2 and 3 are refreshed only when the player is in the ranking; otherwise tab 1 shows
		// its pre-ranking view alone.
		if (player.IsRanking) {
			// Looks up the local player's own entry by id; if it is absent, tab 2 keeps its
			// previous content while tab 3 is still refreshed.
			TournamentPlayer playerRanking = ranking.Find (x => x.Id.Equals (gameClient.GetPlayerTalsavikId ()));
			if (playerRanking != null) {
				// Picks the prize whose position range covers the player's rank, e.g. rank 4
				// matches a 4-10 entry; if nothing matches, the prize is zero coins.
				TournamentPrize playerPrize = prizes.Find (x => x.MinPosition <= playerRanking.Position && x.MaxPosition >= playerRanking.Position);
				long playerWonCoins = playerPrize == null ? 0 : playerPrize.Prize;
				// The last prize entry's MaxPosition is passed to tab 2 as the number of prize
				// places.
				tabLevel2.UpdateInfo (tournamentInfo, playerRanking, playerWonCoins, prizes [prizes.Count - 1].MaxPosition);
			}
			tabLevel3.UpdateInfo (ranking, prizes);
		}
	}

	private void OnReceivedTournamentFinish(ISFSObject obj){
		// An open panel closes before the end popup opens; a closed one stays closed.
		if (buttonOpenClose.IsOpened) {
			ShowHideTournament ();
		}
		Debug.Log ("RECEIVED TOURNAMENT.FINISH: " + obj.GetDump (true));
		Tournament tournament = new Tournament (obj.GetSFSObject ("tournament"));
		List<TournamentPlayer> winners = GetTournamentPlayers (obj.GetSFSArray ("winners"));
		List<TournamentPlayer> ranking = GetTournamentPlayers (obj.GetSFSArray ("ranking"));
		OpenPopup<PopupGameTournamentEnd>("LocoSlots/Prefabs/Popups", delegate(PopupGameTournamentEnd p) {
			p.Init(tournament, winners, ranking);
		});
	}

	/// <summary>
	/// Converts each array element in order, and an empty array yields an empty list;
	/// GetTournamentPlayers follows the same pattern.
	/// </summary>
	private List<TournamentPrize> GetTournamentPrizes(ISFSArray array){
		List<TournamentPrize> result = new List<TournamentPrize> ();
		for (int i = 0; i < array.Count; i++) {
			TournamentPrize prize = new TournamentPrize (array.GetSFSObject(i));
			result.Add (prize);
		}
		return result;
	}

	private List<TournamentPlayer> GetTournamentPlayers(ISFSArray array){
		List<TournamentPlayer> result = new List<TournamentPlayer> ();
		for (int i = 0; i < array.Count; i++) {
			TournamentPlayer player = new TournamentPlayer (array.GetSFSObject(i));
			result.Add (player);
		}
		return result;
	}

	public void Init(){
		// Opened positions stack to the right: tab 1 moves by half its width, and each later tab
		// moves 0.96 or 0.97 of its own width past the previous one. E.g. tab 1 at x 0 with width
		// 4 opens at 2, tab 2 of width 5 opens at 6.8, and tab 3 of width 5 opens at 11.65.
		Vector3 tab1OpenedPosition = tabLevel1.transform.position;
		tab1OpenedPosition.x += tabLevel1.GetMaxBounds ().size.x/2;
		tabLevel1.Init (tab1OpenedPosition);
		Vector3 tab2OpenedPosition = tab1OpenedPosition;
		tab2OpenedPosition.x += tabLevel2.GetMaxBounds ().size.x*0.96f;
		tabLevel2.Init (tab2OpenedPosition);
		Vector3 tab3OpenedPosition = tab2OpenedPosition;
		tab3OpenedPosition.x += tabLevel3.GetMaxBounds ().size.x*0.97f;
		tabLevel3.Init (tab3OpenedPosition);

		// Each handler first checks that the tab it sits on is opened, so tab 2 only opens from an
		// opened tab 1 and tab 3 only from an opened tab 2.
		tabLevel1.InitButtonMoreTouched (delegate(TaldaRio.Button b) {
			if(tabLevel1.Opened){
				OpenTab2();
			}
		});
		tabLevel2.InitCheckBoxAllPrizesTouched (delegate(TaldaRio.Button b) {
			if(tabLevel2.Opened){
				OpenTab3(true);
			}
		});
		tabLevel2.InitCheckBoxTopTouched (delegate(TaldaRio.Button b) {
			if(tabLevel2.Opened){
				OpenTab3(false);
			}
		});

		// The button stops repeat the same offsets from the button's own position; they become its
		// stops 1 to 3, while stop 0 is its start position.
		Vector3 arrowsPos0 = buttonOpenClose.transform.position;
		arrowsPos0.x += tabLevel1.GetMaxBounds ().size.x/2;
		Vector3 arrowsPos1 = arrowsPos0;
		arrowsPos1.x += tabLevel2.GetMaxBounds ().size.x*0.96f;
		Vector3 arrowsPos2 = arrowsPos1;
		arrowsPos2.x += tabLevel3.GetMaxBounds ().size.x*0.97f;

		buttonOpenClose.Init (arrowsPos0, arrowsPos1, arrowsPos2);
	}

	private void ShowHideTournament(){
		float time = 0.5f;
		// Every choice here reads IsOpened before ChangeArrows flips it at the end, so opening
		// slides tab 1 out and closing pulls every tab back to its closed position.
		tabLevel1.Open (!buttonOpenClose.IsOpened, time);
		if (buttonOpenClose.IsOpened) {
			tabLevel2.Open (false, time);
			tabLevel3.Open (false, time);
		} else {
			// When opening, tabs 2 and 3 travel with tab 1 to its opened spot through MoveTo,
			// which leaves their Opened flag false.
			tabLevel2.MoveTo (tabLevel1.OpenedPosition, time);
			tabLevel3.MoveTo (tabLevel1.OpenedPosition, time);
		}
		// Stop 0 is the closed start and stop 1 sits just after tab 1.
		buttonOpenClose.MoveToPosition (buttonOpenClose.IsOpened ? 0 : 1, time);
		buttonOpenClose.ChangeArrows (buttonOpenClose.IsOpened, time);
	}

	private void OpenTab2(){
		if (buttonOpenClose.IsOpened) {
			float time = 0.5f;
			tabLevel2.Open (true, time);
			buttonOpenClose.MoveToPosition (2, time);
			// Tab 3 trails to tab 2's opened position so it stays beside it.
			tabLevel3.MoveTo (tabLevel2.OpenedPosition, time);
		}
	}

	private void OpenTab3(bool allPrizes){
		if (buttonOpenClose.IsOpened) {
			float time = 0.5f;
			// allPrizes true picks the prize list view and false the top-players view; the button
			// then moves to its last stop.
			tabLevel3.Open (true, time, allPrizes);
			buttonOpenClose.MoveToPosition (3, time);
		}
	}

	public void ShowTournament(bool show){
		// Shows or hides the whole panel content without touching the open/close state.
		content.SetActive (show);
	}
}
