/*
 * Shows the door and key of one bonus page. OnAwake caches the key's resting position,
 * UpdateDoorRoom puts both back in their closed state with that room's door sprite, KeyFound
 * changes the key to its found look, and the OpenDoor coroutine animates the key and then swings
 * the door open.
 */
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

public class WidgetGameBonusMultiPageDoor : WidgetContainer {

	protected tk2dSprite spriteDoor;
	protected tk2dSprite spriteDoorKey;

	protected Vector3 spriteDoorKeyPosition;

	/// <summary>
	/// Called when [awake].
	/// </summary>
	protected override void OnAwake ()
	{
		base.OnAwake ();
		// Get references
		spriteDoor = GetChildSprite("SpriteDoor");
		spriteDoorKey = GetChildSprite("SpriteDoorKey");

		// Kept so UpdateDoorRoom can return the key here after OpenDoor has moved it.
		spriteDoorKeyPosition = spriteDoorKey.transform.localPosition;
	}

	/// <summary>
	/// Resets the page door.
	/// </summary>
	public void ResetPageDoor()
	{
		UpdateDoorRoom (1);
	}


	/// <summary>
	/// Opens the door.
	/// </summary>
	/// <returns>The door.</returns>
	public virtual IEnumerator OpenDoor()
	{
		yield return new WaitForSeconds (0.5f);

		// The move targets an x of half the door's width plus a sixth of the key's width. It runs
		// together with the first rotation for 0.8s, then the second rotation runs for 0.8s, 1.6s
		// in total.
		NodeAction actionMove = new NodeActionMoveTo(0.8f, new Vector2(spriteDoor.GetBounds().size.x/2f + spriteDoorKey.transform.GetBounds().size.x/6f, 0f));
		NodeAction actionRotate = new NodeActionRotateToQuat(0.8f, Quaternion.Euler(0f, 70f, 0f));
		NodeAction spawn = new NodeActionSpawn (actionMove, actionRotate).OnFinish (a => gameClient.Shouter.Shout (LocoSlotsShouter.LSSoundKeys.BonusKeyTurn));
		NodeAction actionRotate2 = new NodeActionRotateToQuat(0.8f, Quaternion.Euler(-80f, 70f, 0f));
		NodeActionSequence seq = new NodeActionSequence(spawn, actionRotate2);
		spriteDoorKey.GetComponent<Node>().RunAction (seq);

		// Waits longer than the 1.6s key sequence, so the key is only hidden once it has finished.
		yield return new WaitForSeconds (1.8f);
		spriteDoorKey.SetActive(false);
		gameClient.Shouter.Shout (LocoSlotsShouter.LSSoundKeys.BonusOpenDoor);

		spriteDoor.GetComponent<Node>().RunAction(new NodeActionRotateToQuat(1f, Quaternion.Euler(0f, -90f, 0f)));
		yield return new WaitForSeconds (1.5f);
	}

	public virtual void UpdateDoorRoom (int room)
	{
		// HideDoor deactivates the whole widget, so it is switched back on here.
		this.SetActive (true);
		spriteDoor.SetVisible (true);
		spriteDoor.SetSprite("door" + room);
		// Undoes the -90 degree Y rotation that OpenDoor leaves on the door.
		spriteDoor.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

		spriteDoorKey.SetActive(true);
		spriteDoorKey.SetSprite ("key_missing");
		spriteDoorKey.transform.localPosition = spriteDoorKeyPosition;
		spriteDoorKey.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

	}

	/// <summary>
	/// Keys found.
	/// </summary>
	public void KeyFound()
	{
		spriteDoorKey.SetSprite("key");
	}

	/// <summary>
	/// Hides the door.
	/// Use only if this is the last one.
	/// </summary>
	public void HideDoor()
	{
		this.SetActive(false);
	}


}
