/*
 * Boots the client side. On Awake it resets the cached settings and property files, then creates
 * an object kept across scenes that carries the GameClient subtype named by the game_client
 * setting. Settings are read lazily from the Settings/client resource, and SettingsOverrides are
 * copied over the loaded values. The GetGlobal* methods resolve dotted paths first in a caller's
 * table and then in a cached properties file. They convert plain values and fall back to the
 * default when the value is absent, has the wrong shape or fails to parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TaldaRio.Extensions;
using UnityEngine;

namespace TaldaRio
{
	/// <summary>The game's root: reads the client settings, creates the GameClient named by `game_client`, tracks the current scene and answers global properties by dotted path.</summary>
	public class GameController : PersistentSingleton<GameController, ShowInHierarchyNoSpawn>
	{
		/// <summary>Settings the host sets before boot; they win over client.json.</summary>
		public static Hashtable SettingsOverrides = new Hashtable();

		/// <summary>
		/// Null until first read; Awake resets it so the next read reloads the file with the
		/// current overrides.
		/// </summary>
		private static Hashtable settings;
		/// <summary>
		/// Loaded properties files by source name, filled on first use by GetSource.
		/// </summary>
		private static readonly Dictionary<string, Hashtable> propertySources = new Dictionary<string, Hashtable>();

		public Scene CurrentScene { get; set; }

		private DownloadController downloadController;
		public DownloadController DownloadController
		{
			get
			{
				// Unity's null check also catches a destroyed component; in that case a component
				// is fetched or added again.
				if (!downloadController) downloadController = gameObject.GetOrAddComponent<DownloadController>();
				return downloadController;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// Cleared before reading game_client, so that setting comes from a fresh load.
			settings = null;
			propertySources.Clear();

			string clientName = GetSetting("game_client", "GameClient");
			// An unknown type name is logged and Awake stops, so no GameClient is created.
			Type clientType = Utils.FindType(clientName);
			if (clientType == null)
			{
				Debug.LogError("GameController: unknown game_client " + clientName);
				return;
			}
			GameObject clientObject = new GameObject(clientName);
			// Adding the component to the new, active object runs the client's Awake at once,
			// which sets GameClient.Instance.
			DontDestroyOnLoad(clientObject);
			clientObject.AddComponent(clientType);
		}

		public static Hashtable Settings
		{
			get
			{
				if (settings == null)
				{
					settings = Utils.LoadJsonResource("Settings/client");
					// Overrides are applied after the load, so for the same key they replace the
					// file's value.
					foreach (DictionaryEntry entry in SettingsOverrides) settings[entry.Key] = entry.Value;
				}
				return settings;
			}
		}

		public static T GetSetting<T>(string key, T defaultValue)
		{
			return Settings.Get<T>(key, defaultValue);
		}

		public static Scene GetCurrentScene()
		{
			GameController controller = Instance;
			// Returns null when there is no live controller.
			return controller ? controller.CurrentScene : null;
		}


		/// <summary>First in localDict, then in the source's properties.</summary>
		private static object GetGlobal(string path, string source, Hashtable localDict)
		{
			object value;
			// A path found in localDict wins even when its value is null; the typed getters then
			// return the caller's default.
			if (localDict != null && TryGetPath(localDict, path, out value)) return value;
			return TryGetPath(GetSource(source), path, out value) ? value : null;
		}

		public static Hashtable GetGlobalDict(string path, Hashtable defaultValue = null, string source = null, Hashtable localDict = null)
		{
			return GetGlobal(path, source, localDict) as Hashtable ?? defaultValue;
		}

		public static ArrayList GetGlobalArray(string path, ArrayList defaultValue = null, string source = null, Hashtable localDict = null)
		{
			return GetGlobal(path, source, localDict) as ArrayList ?? defaultValue;
		}

		public static string GetGlobalString(string path, string defaultValue = null, string source = null, Hashtable localDict = null)
		{
			return GetGlobalValue(path, defaultValue, source, localDict);
		}

		public static int GetGlobalInt(string path, int defaultValue = 0, string source = null, Hashtable localDict = null)
		{
			return GetGlobalValue(path, defaultValue, source, localDict);
		}

		public static float GetGlobalFloat(string path, float defaultValue = 0f, string source = null, Hashtable localDict = null)
		{
			return GetGlobalValue(path, defaultValue, source, localDict);
		}

		public static bool GetGlobalFlag(string path, bool defaultValue = false, string source = null, Hashtable localDict = null)
		{
			return GetGlobalValue(path, defaultValue, source, localDict);
		}

		private static T GetGlobalValue<T>(string path, T defaultValue, string source, Hashtable localDict)
		{
			object value = GetGlobal(path, source, localDict);
			// Tables and arrays are not plain values, so asking for a number or string at a
			// container path gives the default.
			if (value == null || value is Hashtable || value is ArrayList) return defaultValue;
			try
			{
				return (T)Utils.ConvertTo(value, typeof(T));
			}
			catch (FormatException)
			{
				return defaultValue;
			}
		}

		/// <summary>No source means the setting default_properties.</summary>
		private static Hashtable GetSource(string source)
		{
			// Each source file is loaded once and then served from propertySources until the next
			// Awake.
			source = source ?? GetSetting("default_properties", "global");
			Hashtable hash;
			if (!propertySources.TryGetValue(source, out hash))
			{
				hash = Utils.LoadJsonResource("Properties/" + source);
				propertySources[source] = hash;
			}
			return hash;
		}

		private static bool TryGetPath(Hashtable hash, string path, out object value)
		{
			value = null;
			// A path like ui.coins.max walks three nested tables. The walk fails as soon as a
			// level is not a Hashtable or lacks the key, and a key present with a null value still
			// counts as found.
			string[] parts = path.Split('.');
			object current = hash;
			foreach (string part in parts)
			{
				Hashtable level = current as Hashtable;
				if (level == null || !level.ContainsKey(part)) return false;
				current = level[part];
			}
			value = current;
			return true;
		}
	}
}
