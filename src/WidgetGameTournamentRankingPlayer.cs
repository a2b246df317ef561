/*
 * Draws one ranking row, highlights the local player's row, and chooses a photo avatar or a bot
 * sprite based on the id.
 */
using UnityEngine;
using System;
using TaldaRio.Extensions;

public class WidgetGameTournamentRankingPlayer : TaldaRio.WidgetContainer
{
	private Avatar avatar;
	private tk2dSprite avatarBotImage;
	private tk2dSprite spritePositionBg;
	private tk2dTextMesh labelPosition;
	private tk2dTextMesh labelPoints;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		avatar = GetChildAvatar ("Avatar");
		avatarBotImage = GetChildSprite ("AvatarBotImage");
		spritePositionBg = GetChildSprite ("SpriteBgPosition");
		labelPosition = GetChildLabel ("LabelPosition");
		labelPoints = GetChildLabel ("LabelPoints");
	}

	public void UpdateRanking(long talsavikId, int position, long points){
		// The player's own row gets the yellow box, the gold rank background and one fixed label
		// colour; any other row resets to the normal box and white labels, since rows are reused
		// between updates.
		if (talsavikId.Equals (gameClient.GetPlayerTalsavikId ())) {
			GetComponent<tk2dSlicedSprite> ().SetSprite ("boxYellow");
			spritePositionBg.SetSprite ("rankGold");
			labelPosition.color = new Color (0.29f, 0.17f, 0.02f);
			labelPoints.color = new Color (0.29f, 0.17f, 0.02f);
		} else {
			GetComponent<tk2dSlicedSprite> ().SetSprite ("boxNormal");
			spritePositionBg.SetSprite ("rankNormal");
			labelPosition.color = Color.white;
			labelPoints.color = Color.white;
		}
		// Non-negative ids load a player avatar drawn one sorting order below the avatar's
		// renderer; negative ids are bots, e.g. id -3 shows sprite "bot3".
		if (talsavikId >= 0) {
			avatarBotImage.SetActive (false);
			avatar.InitImage (talsavikId, 0.32f, 0.32f, 0f, Vector3.zero, avatar.GetComponent<Renderer> ().sortingLayerName, avatar.GetComponent<Renderer> ().sortingOrder - 1);
		} else {
			avatarBotImage.SetActive (true);
			avatarBotImage.SetSprite ("bot" + Mathf.Abs (talsavikId));
		}
		labelPosition.text = "#" + position;
		labelPoints.text = points.ToStringLocale();
	}
}
