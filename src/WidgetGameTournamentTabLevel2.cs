/*
 * Second tab: shows tournament stats and the local player's score, prize and place. Two checkboxes
 * open tab 3 either as the prize list or as the top players. The checkboxes act as a pair, so
 * checking one unchecks the other.
 */
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameTournamentTabLevel2 : WidgetGameTournamentTab
{
	private tk2dTextMesh labelPlayersValue;
	private tk2dTextMesh labelLevelsValue;
	private tk2dTextMesh labelNumPrizes;

	private TaldaRio.CheckBox checkBoxAllPrizes;
	private TaldaRio.CheckBox checkBoxTop;

	private Avatar avatarUser;
	private tk2dTextMesh labelName;
	private tk2dTextMesh labelScore;
	private tk2dTextMesh labelPrize;
	private tk2dTextMesh labelPosition;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		labelPlayersValue = GetChildLabel ("LabelPlayersValue");
		labelLevelsValue = GetChildLabel ("LabelLevelsValue");
		labelNumPrizes = GetChildLabel ("LabelNumPrizes");

		checkBoxAllPrizes = GetChildCheckBox ("CheckBoxAllPrizes");
		checkBoxTop = GetChildCheckBox ("CheckBoxTop");

		avatarUser = GetChildAvatar ("AvatarUser");
		labelName = GetChildLabel ("LabelName");
		labelScore = GetChildLabel ("LabelScore");
		labelPrize = GetChildLabel ("LabelPrize");
		labelPosition = GetChildLabel ("LabelPosition");
	}

	public override void Open(bool open, float time){
		// Closing clears both checkboxes, so the next open starts with neither selected.
		if (!open) {
			checkBoxAllPrizes.Uncheck (true);
			checkBoxTop.Uncheck (true);
		}
		base.Open(open, time);
	}

	public void InitCheckBoxAllPrizesTouched(TaldaRio.Button.OnTouchedDelegate CheckBoxAllPrizesDelegate){
		// Assignment drops any earlier handler before a second one is appended. Delegates run in
		// subscription order, so the caller's handler runs before the pair is updated, and the
		// pair stays unchanged while the tab is closed.
		checkBoxAllPrizes.OnTouched = CheckBoxAllPrizesDelegate;
		checkBoxAllPrizes.OnTouched += delegate(TaldaRio.Button b) {
			if(Opened){
				checkBoxTop.Uncheck(true);
				checkBoxAllPrizes.Check(true);
			}
		};
	}

	public void InitCheckBoxTopTouched(TaldaRio.Button.OnTouchedDelegate CheckBoxTopDelegate){
		// Follows the same pattern as the prizes checkbox, with the two roles swapped.
		checkBoxTop.OnTouched = CheckBoxTopDelegate;
		checkBoxTop.OnTouched += delegate(TaldaRio.Button b) {
			if(Opened){
				checkBoxAllPrizes.Uncheck(true);
				checkBoxTop.Check(true);
			}
		};
	}

	public void UpdateInfo(Tournament tournamentInfo, TournamentPlayer player, long playerPrize, int numPrizes){
		labelPlayersValue.text = tournamentInfo.Players.ToString();
		// A MaxLevel of 0 or below means there is no level limit: the levels title is hidden and the
		// value left empty. A tournament with a level range shows the title again.
		GetChildLabel ("LabelLevelsTitle").SetActive (tournamentInfo.MaxLevel > 0);
		if (tournamentInfo.MaxLevel <= 0) {
			labelLevelsValue.text = "";
		} else {
			// E.g. levels 5 and 20 show "5-20".
			labelLevelsValue.text = tournamentInfo.MinLevel.ToString () + "-" + tournamentInfo.MaxLevel.ToString ();
		}
		// The caller passes numPrizes as the last prize place.
		labelNumPrizes.text = "#" + numPrizes;

		avatarUser.InitImage (player.Id, 0.4f, 0.4f, 1f, Vector3.zero, avatarUser.GetComponent<Renderer> ().sortingLayerName, avatarUser.GetComponent<Renderer> ().sortingOrder-1);
		// The name is read from the local client's user variables, not from the ranking entry.
		labelName.text = gameClient.Player.UserVariables.RealName;
		labelScore.text = TaldaRio.Locales.GetInstance ().Get("GameScene.Tournament.Score", player.WonCoins.ToStringLocale());
		labelPrize.text = TaldaRio.Locales.GetInstance ().Get("GameScene.Tournament.PrizeUser", playerPrize.ToStringLocale()); 
		labelPosition.text = "#" + player.Position;
	}
}
