/*
 * Registers itself as the GameController's current scene on awake and clears that on death. Popups
 * are loaded from Resources by type name, stacked by sorting order and tracked by type and uid so
 * they can be closed in groups. Travel goes through Traveler with a transparent config, and
 * BlockInput blocks the scene's buttons for a given time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Root of a scene view: the current scene once awake; keeps its open popups (by type and uid), travels, shows errors.</summary>
	public class Scene : Node
	{
		private class OpenPopupEntry
		{
			public Type Type;
			public string Uid;
			public Popup Popup;
		}

		private readonly List<OpenPopupEntry> popups = new List<OpenPopupEntry>();

		protected override void OnAwake()
		{
			base.OnAwake();
			GameController controller = GameController.Instance;
			if (controller) controller.CurrentScene = this;
		}

		protected override void OnDie()
		{
			GameController controller = GameController.Instance;
			// Cleared only when it still names this scene, so a newer scene that already took over
			// is kept.
			if (controller && controller.CurrentScene == this) controller.CurrentScene = null;
			base.OnDie();
		}

		#region Popups

		/// <summary>Loads `folder/T` under the scene, runs init and shows it.</summary>
		public T ShowPopup<T>(string folder, Action<T> init, string uid) where T : Popup
		{
			GameObject prefab = Resources.Load<GameObject>(folder + "/" + typeof(T).Name);
			if (!prefab)
			{
				Debug.LogError("Popup prefab not found: " + folder + "/" + typeof(T).Name);
				return null;
			}
			T popup = InstantiateObject(prefab, transform).GetComponent<T>();
			if (!popup)
			{
				Debug.LogError("Popup prefab without " + typeof(T).Name + ": " + folder);
				return null;
			}
			// Each open popup lifts the next by 10: with two open, defaultZ 100 gives 120 and its
			// dim 119.
			popup.popupZ = popup.defaultZ + 10 * popups.Count;
			popups.Add(new OpenPopupEntry { Type = typeof(T), Uid = uid, Popup = popup });
			if (init != null) init(popup);
			popup.Show();
			return popup;
		}

		public void HidePopups(Type type, string uid)
		{
			// Iterates a copy because entries are removed during the loop.
			foreach (OpenPopupEntry entry in popups.ToArray())
			{
				if (entry.Type == type && entry.Uid == uid)
				{
					// Removed first, so the popup's own Close then finds nothing left to remove.
					popups.Remove(entry);
					if (entry.Popup) entry.Popup.Close();
				}
			}
		}

		public void RemovePopup(Popup popup)
		{
			// Drops every entry for this popup; nothing happens if it is not listed.
			popups.RemoveAll(e => e.Popup == popup);
		}

		#endregion

		#region Travel

		public void TravelToScene(string sceneName)
		{
			FinishTravelToScene(sceneName);
		}

		/// <summary>Scenes may choose another travel style.</summary>
		public virtual void FinishTravelToScene(string sceneName, string loadingMessage = null, params object[] messageArgs)
		{
			Traveler.TravelToScene(Traveler.TravelConfig.Transparent(sceneName).SetMessage(loadingMessage, messageArgs));
		}

		/// <summary>Tasks (coroutines) run one after another once the travel to this scene is done.</summary>
		protected virtual List<IEnumerator> GetTravelCompleteTasks()
		{
			return new List<IEnumerator>();
		}

		internal List<IEnumerator> TravelCompleteTasks()
		{
			return GetTravelCompleteTasks();
		}

		#endregion

		/// <summary>message is a locale key when localize.</summary>
		public void ShowErrorMessage(string message, PopupError.FeedbackType type, bool localize)
		{
			string text = localize ? Locales.Instance.Get(message) : message;
			OpenPopup<PopupError>(p => p.Init(text, type));
		}

		public void BlockInput(float seconds)
		{
			// Only buttons not already blocked are recorded, so unblocking later leaves earlier
			// blocks in place.
			List<Button> blocked = new List<Button>();
			foreach (Button button in GetComponentsInChildren<Button>(true))
			{
				if (!button.BlockInput)
				{
					button.BlockInput = true;
					blocked.Add(button);
				}
			}
			StartCoroutine(UnblockInput(blocked, seconds));
		}

		private IEnumerator UnblockInput(List<Button> blocked, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			foreach (Button button in blocked)
			{
				// Buttons destroyed during the wait are skipped.
				if (button) button.BlockInput = false;
			}
		}
	}
}
