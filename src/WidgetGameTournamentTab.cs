/*
 * Base sliding tab: it keeps a closed position captured at start and an opened position set by
 * Init, and animates between the two.
 */
using UnityEngine;

public class WidgetGameTournamentTab : TaldaRio.WidgetContainer
{
	public Vector3 OpenedPosition{ get; private set; }
	public bool Opened{ get; private set; }
	protected Vector3 closedPosition;

	protected override void OnStart ()
	{
		base.OnStart ();
		closedPosition = transform.position;
	}

	public void Init(Vector3 openedPosition){
		OpenedPosition = openedPosition;
		Opened = false;
	}

	public virtual void Open(bool open, float time){
		Opened = open;
		MoveTo (!open ? closedPosition : OpenedPosition, time);
	}

	/// <summary>
	/// Replaces any move still running and leaves Opened unchanged, so callers can slide a tab
	/// without marking it opened; the Vector2 parameter drops z.
	/// </summary>
	public void MoveTo(Vector2 position, float time){
		StopAllActions ();
		TaldaRio.NodeActionMoveTo moveTo = new TaldaRio.NodeActionMoveTo (time, position, true);
		RunAction (moveTo);
	}

}
