/*
 * Pre-ranking view: moves the player's avatar up a track between two marker children in proportion
 * to the points earned, and shows how many points are still needed.
 */
using UnityEngine;
using TaldaRio.Extensions;

public class WidgetGameTournamentRankingPre : TaldaRio.WidgetContainer
{
	private Avatar avatar;
	private float preTournamentPosIniY;
	private float preTournamentPosFinY;
	private tk2dTextMesh labelWinValue;

	protected override void OnAwake(){
		base.OnAwake ();
		avatar = GetChildAvatar ("Avatar");
		preTournamentPosIniY = GetChildGameObject ("VirtualPreTournamentPosIni").transform.localPosition.y;
		preTournamentPosFinY = GetChildGameObject ("VirtualPreTournamentPosFin").transform.localPosition.y;
		labelWinValue = GetChildLabel ("LabelWinValue");
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		avatar.InitImage (gameClient.GetPlayerTalsavikId (), 0.4f, 0.4f, 0f, new Vector3 (0f, 0f, 0f), 
			avatar.GetComponent<Renderer> ().sortingLayerName, avatar.GetComponent<Renderer> ().sortingOrder-1);
	}

	public void UpdateInfo(long userPoints, long maxPoints){
		// The caller passes the tournament's entry minimum as maxPoints, so the label shows the
		// shortfall, e.g. 100 - 30 = 70.
		labelWinValue.text = TaldaRio.Locales.GetInstance ().Get ("GameScene.Tournament.WinValue", (maxPoints - userPoints).ToString ());
		Vector3 finalPos = avatar.transform.localPosition;
		// Linear interpolation: markers at y 0 and 10 with 30 of 100 points give y 3. Points above
		// maxPoints are not clamped, and the float division gives infinity or NaN when maxPoints
		// is zero.
		finalPos.y = preTournamentPosIniY + userPoints*(preTournamentPosFinY - preTournamentPosIniY)/maxPoints;
		avatar.RunAction(new TaldaRio.NodeActionMoveTo(0.5f, finalPos, false));
	}
}
