using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text;
using LocoSlots.Server;
using TaldaRio;
using TaldaRio.Extensions;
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
            // The data folder is a client setting, read from its file before the engine boots over that folder.
            Hashtable settings = (Hashtable)Utils.ParseJson(File.ReadAllText(Path.Combine(resources, "Settings", "client.json")));
            EngineLoop.Boot(resources, dataFolder ?? Path.Combine(AppContext.BaseDirectory, settings.Get("data_folder", "Data")));

            options = options ?? new ServerOptions();
            DateTime boot = DateTime.UtcNow;
            options.Clock = TimeUtils.Clock = () => boot + TimeSpan.FromSeconds(Time.time);
            options.Host = GameController.GetSetting("server_host", options.Host);
            options.Port = GameController.GetSetting("server_port", options.Port);
            Server = new SlotsServer(options);
            Server.Start();

            new GameObject("GameController").AddComponent<GameController>();
            Wait(1f);
        }

        // Steps frames; the server follows the engine's clock and ticks each frame.
        public void Wait(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / EngineLoop.FrameTime - 1e-4); i > 0; i--) Step();
        }

        void Step()
        {
            EngineLoop.Step();
            Server.Tick();
        }

        /// <summary>A name or path; a path part may pick among same-named active children by index, e.g.
        /// RowContainer/Content/WidgetLobbyRoom[2] (0-based, in the order <see cref="Show"/> prints them).</summary>
        public GameObject Find(string nameOrPath)
        {
            int cut = nameOrPath.IndexOf('[');
            string head = cut < 0 ? nameOrPath : nameOrPath.Substring(0, Math.Max(0, nameOrPath.LastIndexOf('/', cut)));
            GameObject found = GameObject.Find(head);
            foreach (string part in cut < 0 ? new string[0] : nameOrPath.Substring(head.Length + 1).Split('/'))
            {
                string[] name = part.Split('[', ']');
                found = found == null ? null : found.transform.Cast<Transform>().Select(t => t.gameObject)
                    .Where(g => g.activeSelf && g.name == name[0]).ElementAtOrDefault(name.Length > 1 ? int.Parse(name[1]) : 0);
            }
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
            Step();
            Wait(seconds);
            button.TouchEnd();
            Step();
        }

        /// <summary>Each active object of the current scene and open popups, with its label text,
        /// sprite name and whether a button is enabled.</summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            Player player = GameClient.Instance.Player;
            text.AppendLine("Player: coins " + player.UserVariables.Coins + ", level " + player.UserVariables.Level);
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
            RowContainer rows = node.GetComponent<RowContainer>();
            if (rows) text.Append(" (columns ").Append(rows.FirstColumn + 1).Append('-').Append(Math.Min(rows.FirstColumn + rows.VisibleColumns, rows.Columns)).Append(" of ").Append(rows.Columns).Append(" in view)");
            SpriteRenderer image = node.GetComponent<SpriteRenderer>();
            if (image && image.sprite) text.Append(" [").Append(image.sprite.name).Append(']');
            text.AppendLine();
            // What the shouter plays now: its clip (named for its key) and whether it loops.
            foreach (AudioSource sound in node.gameObject.GetComponents(typeof(AudioSource)).Cast<AudioSource>().Where(s => s.isPlaying))
                text.Append(' ', depth * 2 + 2).Append("sound ").Append(sound.clip.name).AppendLine(sound.loop ? " (loop)" : "");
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
