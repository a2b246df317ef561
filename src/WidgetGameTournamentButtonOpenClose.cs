/*
 * Open/close button for the tournament panel: it slides between four stored stops, rotates its
 * arrow sprite, and holds the IsOpened flag that the parent reads.
 */
using UnityEngine;

public class WidgetGameTournamentButtonOpenClose : TaldaRio.Button
{
	private tk2dSprite arrows;

	private Vector3 pos0;
	private Vector3 pos1;
	private Vector3 pos2;
	private Vector3 pos3;

	public bool IsOpened{ get; private set;}

	protected override void OnAwake ()
	{
		base.OnAwake ();
		arrows = GetChildSprite ("arrows");
		IsOpened = false;
	}

	protected override void OnStart ()
	{
		base.OnStart ();
		// Stop 0 is wherever the button starts; the other three stops come from Init.
		pos0 = transform.position;
	}

	public void Init(Vector3 pos1, Vector3 pos2, Vector3 pos3){
		this.pos1 = pos1;
		this.pos2 = pos2;
		this.pos3 = pos3;
	}

	public void MoveToPosition(int pos, float time){
		// Indexes 0 to 3 pick a stop, and any other value falls back to stop 0; StopAllActions
		// lets a new move replace one still running.
		Vector3 posMove = pos==0 ? pos0 : pos==1 ? pos1 : pos==2 ? pos2 : pos==3 ? pos3 : pos0;
		StopAllActions ();
		TaldaRio.NodeActionMoveTo moveTo = new TaldaRio.NodeActionMoveTo (time, posMove, true);
		RunAction (moveTo);
	}

	public void ChangeArrows(bool open, float time){
		TaldaRio.Node nodeArrows = arrows.GetComponent<TaldaRio.Node> ();
		nodeArrows.StopAllActions ();
		TaldaRio.NodeActionRotateTo rotateTo = new TaldaRio.NodeActionRotateTo (time, open ? 0 : 180, false);
		nodeArrows.RunAction (rotateTo);
		// The flag is stored as the inverse of the argument, so passing the current IsOpened
		// toggles it.
		IsOpened = !open;
	}
}
