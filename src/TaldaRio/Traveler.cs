/*
 * Starts an asynchronous scene load, then uses the GameController's coroutine runner to wait for
 * it before acting on the arriving scene. It can open a localized loading popup, then runs each
 * travel-complete task in turn, then closes the popup.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TaldaRio
{
	/// <summary>Loads the target scene, then runs the arriving scene's travel tasks, showing the travel message meanwhile.</summary>
	public static class Traveler
	{
		public const string LOADING_POPUP_UID = "TravelerLoading";

		public class TravelConfig
		{
			public string SceneName { get; private set; }
			public string Message { get; private set; }
			public object[] MessageArgs { get; private set; }

			public static TravelConfig Transparent(string sceneName)
			{
				return new TravelConfig { SceneName = sceneName };
			}

			public TravelConfig SetMessage(string message, params object[] args)
			{
				Message = message;
				MessageArgs = args;
				return this;
			}
		}

		public static void TravelToScene(TravelConfig config)
		{
			AsyncOperation loading = SceneManager.LoadSceneAsync(config.SceneName);
			GameController controller = GameController.Instance;
			// With no controller the scene still loads, but no popup opens and no task runs.
			if (controller) controller.StartCoroutine(CompleteTravel(loading, config));
		}

		private static IEnumerator CompleteTravel(AsyncOperation loading, TravelConfig config)
		{
			yield return loading;
			Scene scene = GameController.GetCurrentScene();
			// The scene is tested again before every task and before the close, so travel ends
			// quietly once it tests false.
			if (!scene) yield break;
			if (!string.IsNullOrEmpty(config.Message))
			{
				string text = Locales.Instance.Get(config.Message, config.MessageArgs);
				// The popup is opened under LOADING_POPUP_UID so the close at the end finds it;
				// that close runs even when no message opened a popup.
				scene.OpenPopup<PopupLoading>(p => p.SetText(text, string.Empty), LOADING_POPUP_UID);
			}
			foreach (IEnumerator task in scene.TravelCompleteTasks())
			{
				if (!scene) yield break;
				yield return scene.StartCoroutine(task);
			}
			if (scene) scene.ClosePopup<PopupLoading>(LOADING_POPUP_UID);
		}
	}
}
