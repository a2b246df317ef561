/*
 * Holds the logged player's data, read from the SmartFox user's variables by Refresh, which keeps
 * each current value when its variable is missing. Variables holds the numbers, sends a
 * client-side daily bonus credit to the server and takes the server's coin count back. Every
 * change goes through NotifyChanged, which raises Changed when enabled or records one pending
 * notification for EnableNotifications.
 */
using System;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace TaldaRio
{
	/// <summary>The logged player, read from MySelf's user variables; Changed waits while notifications are disabled.</summary>
	public class Player
	{
		public class Variables
		{
			public long TalsavikId;
			public string RealName;
			public long Coins;
			public int Level;
			public long Exp;
			public int LoyaltyRangeIndex;

			private readonly Player owner;

			public Variables(Player owner)
			{
				this.owner = owner;
			}

			/// <summary>Credits coins won on the client (daily bonus) and asks the server to credit them.</summary>
			public void SetAccumCoinsVales(int amount)
			{
				// Coins rise locally at once; OnCoinsAnswer later overwrites them with the
				// server's count.
				Coins += amount;
				SFSObject data = SFSObject.NewInstance();
				data.PutInt("coins", amount);
				owner.client.smartfox.Send(owner.client.CreateExtensionRequest(GameClient.CMD_DAILY_BONUS_COLLECT, data));
				owner.NotifyChanged();
			}

			/// <summary>The server's answer holds the coins it keeps (a refused credit is undone).</summary>
			internal void OnCoinsAnswer(ISFSObject answer)
			{
				Coins = answer.GetLong("coins");
				owner.NotifyChanged();
			}
		}

		public class LoyaltyInfo
		{
			public string Title;
			public float DailyBonusMult = 1f;
		}

		public User User { get; private set; }
		public Variables UserVariables { get; private set; }
		public LoyaltyInfo Loyalty { get; private set; }
		public event Action<Player> Changed;

		private readonly GameClient client;
		private bool notificationsEnabled = true;
		private bool pendingNotification;

		public Player(User user, GameClient client)
		{
			User = user;
			this.client = client;
			UserVariables = new Variables(this);
			Loyalty = new LoyaltyInfo();
			Refresh();
		}

		public void Refresh()
		{
			// A missing variable keeps the previous value, so the first Refresh from the
			// constructor leaves zeros and a null title, while the name falls back to User.Name.
			UserVariables.TalsavikId = Number("tid", UserVariables.TalsavikId);
			UserVariables.RealName = Text("name", User.Name);
			UserVariables.Coins = Number("coins", UserVariables.Coins);
			UserVariables.Level = (int)Number("level", UserVariables.Level);
			UserVariables.Exp = Number("exp", UserVariables.Exp);
			UserVariables.LoyaltyRangeIndex = (int)Number("loyaltyIndex", UserVariables.LoyaltyRangeIndex);
			Loyalty.Title = Text("loyaltyTitle", Loyalty.Title);
			// The multiplier keeps its previous value, 1 at first, when the variable is missing.
			UserVariable mult = User.GetVariable("loyaltyMult");
			if (mult != null)
			{
				Loyalty.DailyBonusMult = Convert.ToSingle(mult.Value);
			}
			NotifyChanged();
		}

		public void DisableNotifications()
		{
			notificationsEnabled = false;
		}

		/// <summary>Announces the changes that came while disabled.</summary>
		public void EnableNotifications(bool notifyNow, bool notifyPending)
		{
			notificationsEnabled = true;
			// Only a change recorded while disabled raises Changed here.
			if (pendingNotification)
			{
				NotifyChanged();
			}
		}

		private void NotifyChanged()
		{
			// Pending is set only while disabled and cleared by the next enabled notify, so
			// several changes while disabled give a single Changed call later.
			pendingNotification = !notificationsEnabled;
			if (notificationsEnabled && Changed != null)
			{
				Changed(this);
			}
		}

		private long Number(string name, long current)
		{
			UserVariable variable = User.GetVariable(name);
			return variable != null ? Convert.ToInt64(variable.Value) : current;
		}

		private string Text(string name, string current)
		{
			UserVariable variable = User.GetVariable(name);
			return variable != null ? variable.GetStringValue() : current;
		}
	}
}
