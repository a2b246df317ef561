/*
 * Slides two side sprites toward the centre and back as coroutines that a caller can yield on
 * until each move has had time to finish. OnAwake finds the two sliced sprites and puts both on
 * the "System popups" sorting layer. OnStart records their starting local positions and reads a
 * per-room flag that chooses between two easing styles. CloseLateralSprites moves both sprites to
 * (0,0) and OpenLateralSprites returns them to the recorded positions, so OnStart must have run
 * before the first open.
 */
using System.Collections;
using TaldaRio;
using UnityEngine;

public class WidgetGameLateralBands : WidgetContainer
{
	tk2dSlicedSprite spriteLateralLeft, spriteLateralRight;
	private Vector2 initialPositionLeft;
	private Vector2 initialPositionRight;
	private bool isStateClosed = false;
	private bool closeLikeWalls;
	/// <summary>
	/// Length of each move in seconds; every wait below is a multiple of it, e.g. 1.5 s or 1.1 s
	/// with the default of 1.
	/// </summary>
	private float timeMovement = 1;

	private LocoSlotsGameClient locoSlotsGameClient;

	public WidgetGameLateralBands()
	{
	}

	protected override void OnAwake()
	{
		base.OnAwake();

		locoSlotsGameClient = gameClient as LocoSlotsGameClient;

		spriteLateralLeft = GetChildSlicedSprite("SpriteLateralLeft");
		spriteLateralRight = GetChildSlicedSprite("SpriteLateralRight");
		spriteLateralLeft.GetComponent<Renderer>().sortingLayerName = "System popups";
		spriteLateralRight.GetComponent<Renderer>().sortingLayerName = "System popups";
	}

	protected override void OnStart()
	{
		base.OnStart();
		// Open moves back to these positions, so they must be captured before any close has moved
		// the sprites.
		initialPositionLeft = spriteLateralLeft.transform.localPosition;
		initialPositionRight = spriteLateralRight.transform.localPosition;
		// The flag is read once here, so a change to it later is not seen until OnStart runs
		// again.
		closeLikeWalls =
			LocoSlotsGameClient.GetRoomFlag(
				locoSlotsGameClient.GetRoomName(), "slots_machine.curtain_close_like_wall");
	}

	public IEnumerator CloseLateralSprites()
	{
		LocoSlotsShouter.ShoutStatic(
			LocoSlotsShouter.LSSoundKeys.CurtainClose);
		if (closeLikeWalls) {
			// Stopping first keeps a move still running from an earlier open or close from
			// competing with this one.
			spriteLateralLeft.GetComponent<Node> ().StopAllActions ();
			spriteLateralLeft.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
				                     new Vector2 (0, 0),
				                     true,
				                     new Interpolator.BounceOut ()
			));
	
			spriteLateralRight.GetComponent<Node> ().StopAllActions ();
			spriteLateralRight.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
				                     new Vector2 (0, 0),
				                     true,
				                     new Interpolator.BounceOut ()
			));
			// Waits half a move longer than the move itself, e.g. 1.5 s for a 1 s move, so the
			// caller resumes only after the sprites have come to rest.
			yield return new WaitForSeconds(timeMovement*1.5f);
		} else {
			spriteLateralLeft.GetComponent<Node> ().StopAllActions ();
			spriteLateralLeft.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
				                     new Vector2 (0, 0),
				                     true,
				                     new Interpolator.BackOut ()
			));
	
			spriteLateralRight.GetComponent<Node> ().StopAllActions ();
			spriteLateralRight.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
				                     new Vector2 (0, 0),
				                     true,
				                     new Interpolator.BackOut ()
			));
			yield return new WaitForSeconds(timeMovement*1.1f);
		}
	}

	/// <summary>
	/// Both branches play the same sound and differ only in the easing; the single wait after them
	/// covers the move in either case.
	/// </summary>
	public IEnumerator OpenLateralSprites()
	{
		if (closeLikeWalls) {
			LocoSlotsShouter.ShoutStatic(
				LocoSlotsShouter.LSSoundKeys.CurtainOpen);
			spriteLateralLeft.GetComponent<Node> ().StopAllActions ();
			spriteLateralLeft.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
					initialPositionLeft,
				                     false,
				                     Interpolator.Exp10In
			));

			spriteLateralRight.GetComponent<Node> ().StopAllActions ();
			spriteLateralRight.GetComponent<Node> ().RunAction (
				new NodeActionMoveTo (timeMovement, 
					initialPositionRight,
				                     false,
				                     Interpolator.Exp10In
			));
		} else {
			LocoSlotsShouter.ShoutStatic(
				LocoSlotsShouter.LSSoundKeys.CurtainOpen);
			spriteLateralLeft.GetComponent<Node>().StopAllActions();
			spriteLateralLeft.GetComponent<Node>().RunAction(
				new NodeActionMoveTo(timeMovement, 
					initialPositionLeft,
					false,
					new Interpolator.BackIn(1.70158f)
				));

			spriteLateralRight.GetComponent<Node>().StopAllActions();
			spriteLateralRight.GetComponent<Node>().RunAction(
				new NodeActionMoveTo(timeMovement, 
					initialPositionRight,
					false,
					new Interpolator.BackIn(1.70158f)
				));
		}

		yield return new WaitForSeconds(timeMovement*1.1f);
	}

	
}
