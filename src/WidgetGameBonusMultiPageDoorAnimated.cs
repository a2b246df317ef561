/*
 * Opens the door by playing an animation named after the current room instead of rotating it.
 * UpdateDoorRoom stops any running animation and stores that name, so OpenDoor plays the right
 * one.
 */
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

public class WidgetGameBonusMultiPageDoorAnimated : WidgetGameBonusMultiPageDoor {

	private AnimationPlayer animPlayer;
	private string bonusDoor = "BonusDoor1";

	protected override void OnAwake ()
	{
		base.OnAwake ();
		// Get references
		animPlayer = spriteDoor.GetComponent<AnimationPlayer>();
	}

	public override IEnumerator OpenDoor()
	{
		yield return new WaitForSeconds (0.5f);

		NodeAction actionMove = new NodeActionMoveTo(1f, new Vector2(0f, 0f));
		NodeAction spawn = new NodeActionSpawn (actionMove).OnFinish (a => gameClient.Shouter.Shout (LocoSlotsShouter.LSSoundKeys.BonusKeyTurn));
		NodeActionSequence seq = new NodeActionSequence(spawn);
		spriteDoorKey.GetComponent<Node>().RunAction(seq);


		// Covers the key's 1s move before the key is hidden.
		yield return new WaitForSeconds (1.3f);
		spriteDoorKey.SetActive(false);
		gameClient.Shouter.Shout (LocoSlotsShouter.LSSoundKeys.BonusOpenDoor);

		animPlayer.PlayAnimation(bonusDoor);
		yield return new WaitForSeconds (1.5f);
	}

	public override void UpdateDoorRoom (int room)
	{
		animPlayer.StopAnimation ();
		base.UpdateDoorRoom (room);


		// For example, room 2 gives "BonusDoor2". Until this first runs, the name is "BonusDoor1".
		bonusDoor = "BonusDoor" + room;
	}


}
