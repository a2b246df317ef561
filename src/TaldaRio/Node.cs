/*
 * Gives every widget a common life cycle: Unity's Awake, Start, Update and OnDestroy are private
 * here and call the overridable On* hooks, with RegisterServerCommands running between Awake and
 * OnStart. Server subscriptions go to GameClient with this node as their owner and are all removed
 * on destroy. Each frame the node also steps its list of NodeActions. It finds descendants by name
 * breadth first and opens or closes popups through the current Scene taken from GameController.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>Base of every widget: life-cycle hooks, server subscriptions (dropped on destroy), look-ups by name, node actions and popups.</summary>
	public class Node : MonoBehaviour
	{
		public const string DEFAULT_POPUP_FOLDER = "Prefabs/Popups";

		/// <summary>
		/// Cached in Awake; null if the node wakes before any GameClient exists.
		/// </summary>
		protected GameClient gameClient;
		/// <summary>
		/// Holds the actions run by this node, including ones that change other objects; they
		/// advance only while this node updates.
		/// </summary>
		private readonly List<NodeAction> actions = new List<NodeAction>();

		public static Scene CurrentScene { get { return GameController.GetCurrentScene(); } }

		#region Life cycle

		private void Awake()
		{
			gameClient = GameClient.Instance;
			OnAwake();
		}

		private void Start()
		{
			RegisterServerCommands();
			OnStart();
		}

		private void Update()
		{
			// Actions step before OnUpdate, so OnUpdate sees this frame's positions and colours.
			if (actions.Count > 0) StepActions(Time.deltaTime);
			OnUpdate();
		}

		private void OnDestroy()
		{
			OnDie();
			// Drops every subscription of this node; guarded because the client may already be
			// gone at shutdown.
			if (GameClient.Instance) GameClient.Instance.Unsubscribe(this);
		}

		protected virtual void OnAwake() { }
		protected virtual void OnStart() { }
		protected virtual void OnUpdate() { }
		protected virtual void OnDie() { }

		/// <summary>Place for the SubscribeToServer* calls; runs before OnStart.</summary>
		protected virtual void RegisterServerCommands() { }

		#endregion

		#region Server

		protected void SubscribeToServerExtension(string command, Action<ISFSObject> handler)
		{
			// Wraps the handler so that it receives only the response params.
			SubscribeToServerExtension(command, (ServerCommand c) => handler(c.Params));
		}

		protected void SubscribeToServerExtension(string command, Action<ServerCommand> handler)
		{
			// Reads GameClient.Instance at call time rather than the field cached in Awake.
			GameClient.Instance.Subscribe(this, command, handler);
		}

		protected void SubscribeToServerEvent(string command, Action<ServerCommand> handler)
		{
			// Takes the same path as extensions, with the command name as the only routing key.
			SubscribeToServerExtension(command, handler);
		}

		#endregion

		#region Look-ups

		/// <summary>Breadth first, inactive included.</summary>
		public static Transform FindDescendant(Transform root, string childName)
		{
			// The root itself is never compared, only its descendants.
			if (root == null) return null;
			Queue<Transform> queue = new Queue<Transform>();
			queue.Enqueue(root);
			while (queue.Count > 0)
			{
				Transform current = queue.Dequeue();
				foreach (Transform child in current)
				{
					// Children are checked as they are reached, so the shallowest match wins: a
					// direct child named X is returned before any deeper X.
					if (child.name == childName) return child;
					queue.Enqueue(child);
				}
			}
			return null;
		}

		public Transform GetChildTransform(string childName)
		{
			return FindDescendant(transform, childName);
		}

		public Transform GetTransform(string childName)
		{
			return GetChildTransform(childName);
		}

		public GameObject GetChildGameObject(string childName)
		{
			Transform child = GetChildTransform(childName);
			return child ? child.gameObject : null;
		}

		public T GetChildWidget<T>(string childName)
		{
			return GetChildWidget<T>(childName, transform);
		}

		public T GetChildWidget<T>(string childName, Component parent)
		{
			// A null or destroyed parent, or no match, gives default(T).
			Transform child = parent ? FindDescendant(parent.transform, childName) : null;
			return child ? child.GetComponent<T>() : default(T);
		}

		public T GetChildWidget<T>(string childName, GameObject parent)
		{
			return GetChildWidget<T>(childName, parent ? parent.transform : null);
		}

		public T GetWidget<T>(string childName)
		{
			return GetChildWidget<T>(childName);
		}

		public Button GetChildButton(string childName) { return GetChildWidget<Button>(childName); }
		public Button GetButton(string childName) { return GetChildWidget<Button>(childName); }
		public CheckBox GetChildCheckBox(string childName) { return GetChildWidget<CheckBox>(childName); }
		public tk2dTextMesh GetChildLabel(string childName) { return GetChildWidget<tk2dTextMesh>(childName); }
		public tk2dSprite GetChildSprite(string childName) { return GetChildWidget<tk2dSprite>(childName); }
		public tk2dSlicedSprite GetChildSlicedSprite(string childName) { return GetChildWidget<tk2dSlicedSprite>(childName); }
		public tk2dBaseSprite GetChildBaseSprite(string childName) { return GetChildWidget<tk2dBaseSprite>(childName); }
		public Avatar GetChildAvatar(string childName) { return GetChildWidget<Avatar>(childName); }

		public bool HasComponent<T>()
		{
			return GetComponent<T>() != null;
		}

		/// <summary>Keeps the prefab's name (look-ups go by name).</summary>
		public GameObject InstantiateObject(GameObject prefab, Transform parent)
		{
			GameObject instance = Instantiate(prefab, parent);
			instance.name = prefab.name;
			return instance;
		}

		public void SetActive(bool active)
		{
			gameObject.SetActive(active);
		}

		public bool IsActive
		{
			get { return gameObject.activeSelf; }
		}

		#endregion

		#region Actions

		/// <summary>Runs on target (this node when null; a plain object gets a Node) until done.</summary>
		public void RunAction(NodeAction action, Component target = null)
		{
			// A target without a Node gets one added, but the action stays in this node's list, so
			// this node's Update drives it.
			Node node = target == null ? this : target as Node ?? target.gameObject.GetOrAddComponent<Node>();
			// Start runs before the action is listed and captures starting values from the target.
			action.Start(node);
			actions.Add(action);
		}

		public void StopAction(NodeAction action)
		{
			// A removed action does not finish, so its OnFinish callbacks never fire.
			if (action != null) actions.Remove(action);
		}

		public void StopAllActions()
		{
			actions.Clear();
		}

		private void StepActions(float dt)
		{
			// Steps a copy of the list. An action stopped by an earlier callback in the same frame
			// is skipped, an action started now first steps next frame, and a finished action is
			// removed right after its last step.
			foreach (NodeAction action in actions.ToArray())
			{
				if (!actions.Contains(action)) continue;
				if (!action.IsDone) action.Step(dt);
				if (action.IsDone) actions.Remove(action);
			}
		}

		#endregion

		#region Popups

		public T OpenPopup<T>(Action<T> init = null, string uid = null) where T : Popup
		{
			return OpenPopup(DEFAULT_POPUP_FOLDER, init, uid);
		}

		public T OpenPopup<T>(string folder, Action<T> init = null, string uid = null) where T : Popup
		{
			Scene scene = CurrentScene;
			// Without a current scene nothing opens and null is returned.
			if (!scene)
			{
				Debug.LogWarning("OpenPopup " + typeof(T).Name + ": no current scene");
				return null;
			}
			return scene.ShowPopup(folder, init, uid);
		}

		/// <summary>From the setting game_popups_folder.</summary>
		public T OpenPopupGame<T>(Action<T> init = null) where T : Popup
		{
			// Reads the folder from the setting, falling back to the default folder, and passes no
			// uid.
			return OpenPopup(GameController.GetSetting("game_popups_folder", DEFAULT_POPUP_FOLDER), init);
		}

		public void ClosePopup<T>(string uid = null) where T : Popup
		{
			Scene scene = CurrentScene;
			// Does nothing when there is no current scene.
			if (scene) scene.HidePopups(typeof(T), uid);
		}

		/// <summary>Runs action at once when the reminder key was dismissed for good; otherwise asks with a PopupReminder first.</summary>
		public void CheckReminderAndRun(string message, string key, Action action, string title, Action onCancel = null)
		{
			// A PlayerPrefs value of 1 under key marks the reminder as dismissed for good; any
			// other value, including unset, opens PopupReminder with the key and the action.
			if (PlayerPrefs.GetInt(key, 0) == 1)
			{
				action();
				return;
			}
			OpenPopup<PopupReminder>(p => p.Init(title, message, key, action));
		}

		#endregion
	}
}
