using System.Collections;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Lobby with the shared server handling: level-up, currency packs (the store) and room variable changes.</summary>
	public abstract class BaseLobbyScene : LobbyScene
	{
		public const string CMD_LEVEL_UP = "user.levelUp";

		protected SFSObject paramsLevelUp;

		protected override void RegisterServerCommands()
		{
			base.RegisterServerCommands();
			SubscribeToServerExtension(CMD_LEVEL_UP, OnReceivedLevelUp);
			SubscribeToServerExtension(GameClient.CMD_CURRENCY_PACKS, OnReceivedCurrencyPacks);
			SubscribeToServerEvent(SFSEvent.ROOM_VARIABLES_UPDATE, OnReceivedRoomVariablesUpdate);
		}

		protected override void OnStart()
		{
			base.OnStart();
			// The welcome popup, with its play now, greets the player once a login.
			if (!gameClient.welcomeShowed)
			{
				gameClient.welcomeShowed = true;
				OpenPopup<PopupWelcome>();
			}
		}

		private void OnReceivedLevelUp(ISFSObject parameters)
		{
			paramsLevelUp = parameters as SFSObject;
			OpenPopupLevelUp();
		}

		protected abstract void OpenPopupLevelUp();

		/// <summary>Each lobby opens its own store from the currency packs.</summary>
		protected abstract void OnReceivedCurrencyPacks(ServerCommand command);

		private void OnReceivedRoomVariablesUpdate(ServerCommand command)
		{
			object room, changed;
			command.SmartFoxEvent.Params.TryGetValue("room", out room);
			command.SmartFoxEvent.Params.TryGetValue("changedVars", out changed);
			if (!(room is Room) || !(changed is IList)) return;
			foreach (string varName in (IList)changed)
			{
				OnRoomChangedVariable(((Room)room).GetVariable(varName), varName);
			}
		}

		protected virtual void OnRoomChangedVariable(RoomVariable var, string varName)
		{
			Debug.Log("Room variable changed: " + varName);
		}
	}
}
