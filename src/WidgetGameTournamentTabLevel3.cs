/*
 * Third tab holding two views, top players and the full prize list; each call to the
 * three-argument Open shows exactly one of them.
 */
using UnityEngine;

public class WidgetGameTournamentTabLevel3 : WidgetGameTournamentTab
{
	private GameObject virtualTop;
	private GameObject virtualPrizes;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		virtualTop = GetChildGameObject ("VirtualTop");
		virtualPrizes = GetChildGameObject ("VirtualPrizes");
	}

	protected override void OnStart ()
	{
		base.OnStart ();
	}

	public void Open(bool open, float time, bool allPrizes){
		virtualTop.SetActive (!allPrizes);
		virtualPrizes.SetActive (allPrizes);
		// Calling the two-argument base Open leaves whichever view was last shown unchanged.
		base.Open (open, time);
	}

	public void UpdateInfo(System.Collections.Generic.List<TournamentPlayer> players, System.Collections.Generic.List<TournamentPrize> prizes){
		// Both views are filled on every update, whichever one is visible.
		virtualTop.GetComponent<WidgetGameTournamentTop> ().UpdateTop (players, prizes);
		virtualPrizes.GetComponent<WidgetGameTournamentPrizes> ().UpdatePrizes (prizes);
	}
}
