using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using LocoSlots.Server;
using TaldaRio;
using UnityEngine;

namespace LocoSlots.Example
{
    /// <summary>
    /// The engine host's part: boots the engine loop over the game's resources, starts the server
    /// stand-in and the GameController, then steps frames and drives touches. The connection,
    /// login and travel are the framework's.
    /// </summary>
    public class GameHost
    {
        public SlotsServer Server { get; private set; }

        public GameHost(string dataFolder = null, string lobbyScene = null, ServerOptions options = null)
        {
            string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            GameController.SettingsOverrides = new Hashtable();
            if (lobbyScene != null) GameController.SettingsOverrides["lobby_scene"] = lobbyScene;
            // The data folder is a client setting, read once the resources are known.
            EngineLoop.Boot(resources, AppContext.BaseDirectory);
            EngineLoop.Boot(resources, dataFolder ?? Path.Combine(AppContext.BaseDirectory, GameController.GetSetting("data_folder", "Data")));

            options = options ?? new ServerOptions();
            options.Host = GameController.GetSetting("server_host", options.Host);
            options.Port = GameController.GetSetting("server_port", options.Port);
            Server = new SlotsServer(options);
            Server.Start();

            new GameObject("GameController").AddComponent<GameController>();
            Wait(1f);
        }

        public void Wait(float seconds) { EngineLoop.Run(seconds); }

        public GameObject Find(string nameOrPath)
        {
            GameObject found = GameObject.Find(nameOrPath);
            if (found == null) throw new ArgumentException("no active object " + nameOrPath);
            return found;
        }

        /// <summary>A touch on a button: begin, a frame, end, a frame.</summary>
        public void Tap(string nameOrPath) { Hold(nameOrPath, 0f); }

        public void Hold(string nameOrPath, float seconds)
        {
            Button button = Find(nameOrPath).GetComponent<Button>();
            if (button == null) throw new ArgumentException(nameOrPath + " is not a button");
            button.TouchBegin();
            EngineLoop.Step();
            if (seconds > 0f) EngineLoop.Run(seconds);
            button.TouchEnd();
            EngineLoop.Step();
        }

        /// <summary>Each active object of the current scene and open popups, with its label text,
        /// sprite name and whether a button is enabled.</summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.gameObject.activeInHierarchy).Select(t => t.gameObject))
            {
                if (root.GetComponent<GameController>() || root.GetComponent<GameClient>()) continue;
                Print(root.transform, 0, text);
            }
            return text.ToString();
        }

        static void Print(Transform node, int depth, StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(node.name);
            tk2dTextMesh label = node.GetComponent<tk2dTextMesh>();
            if (label) text.Append(" \"").Append(label.text).Append('"');
            tk2dBaseSprite sprite = node.GetComponent<tk2dBaseSprite>();
            if (sprite && !string.IsNullOrEmpty(sprite.spriteName)) text.Append(" [").Append(sprite.spriteName).Append(']');
            Button button = node.GetComponent<Button>();
            if (button) text.Append(button.IsEnabled ? " (button)" : " (button, disabled)");
            text.AppendLine();
            foreach (Transform child in node)
                if (child.gameObject.activeSelf) Print(child, depth + 1, text);
        }

        public void Stop()
        {
            Server.Stop();
            EngineLoop.Shutdown();
        }
    }
}
