using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Lobby with the shared server handling: level-up and currency packs (the store).</summary>
	public abstract class BaseLobbyScene : LobbyScene
	{
		public const string CMD_LEVEL_UP = "user.levelUp";

		protected SFSObject paramsLevelUp;

		protected override void RegisterServerCommands()
		{
			base.RegisterServerCommands();
			SubscribeToServerExtension(CMD_LEVEL_UP, OnReceivedLevelUp);
			SubscribeToServerExtension(GameClient.CMD_CURRENCY_PACKS, OnReceivedCurrencyPacks);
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

		protected virtual void OnRoomChangedVariable(RoomVariable var, string varName)
		{
			Debug.Log("Room variable changed: " + varName);
		}
	}
}
