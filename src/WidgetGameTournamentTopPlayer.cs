/*
 * Draws one top-player row: a photo avatar or bot sprite chosen by id, plus the name, points and
 * prize through locale templates.
 */
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameTournamentTopPlayer : TaldaRio.WidgetContainer
{
	private LocoSlotsGameClient locoSlotsGameClient;

	private Avatar avatar;
	private tk2dSprite avatarBotImage;
	private tk2dTextMesh labelName;
	private tk2dTextMesh labelPoints;
	private tk2dTextMesh labelPrize;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		// The client is cast once here and kept for the bot name lookup.
		locoSlotsGameClient = gameClient as LocoSlotsGameClient;
		avatar = GetChildAvatar ("Avatar");
		avatarBotImage = GetChildSprite ("AvatarBotImage");
		labelName = GetChildLabel ("LabelName");
		labelPoints = GetChildLabel ("LabelPoints");
		labelPrize = GetChildLabel ("LabelPrize");
	}

	public void UpdateRanking(long talsavikId, string name, long points, long prize){
		// Negative ids are bots, e.g. -2 shows sprite "bot2"; any other id loads an avatar one
		// sorting order below the avatar renderer.
		if (talsavikId >= 0) {
			avatarBotImage.SetActive (false);
			avatar.InitImage (talsavikId, 0.6f, 0.6f, 0f, Vector3.zero, avatar.GetComponent<Renderer> ().sortingLayerName, avatar.GetComponent<Renderer> ().sortingOrder - 1);
		} else {
			avatarBotImage.SetActive (true);
			avatarBotImage.SetSprite ("bot" + Mathf.Abs (talsavikId));
		}
		// A null name falls back to the client's bot name for that id.
		labelName.text = name != null ? name : locoSlotsGameClient.GetBotName(talsavikId);
		labelPoints.text = TaldaRio.Locales.GetInstance ().Get ("GameScene.Tournament.Points", points.ToStringLocale ());
		labelPrize.text = TaldaRio.Locales.GetInstance ().Get ("GameScene.Tournament.PrizeUser", prize.ToStringLocale ());
	}
}
