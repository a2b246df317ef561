using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using LocoSlots.Example;
using LocoSlots.Server;
using TaldaRio;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LocoSlots.Tests
{
    /// <summary>Boots the game as the start does, over a fresh data folder and a seeded server.</summary>
    public sealed class Game : IDisposable
    {
        public GameHost Host { get; private set; }
        readonly string data = Path.Combine(Path.GetTempPath(), "locoslots-test-" + Guid.NewGuid().ToString("N"));
        readonly string lobby;

        public Game(string lobbyScene = null, ServerOptions options = null)
        {
            lobby = lobbyScene;
            Host = new GameHost(data, lobbyScene, options ?? new ServerOptions { Seed = 7 });
        }

        /// <summary>Quits and starts again over the same data folder (player prefs kept), with a fresh server.</summary>
        public void Restart()
        {
            Host.Stop();
            Host = new GameHost(data, lobby, new ServerOptions { Seed = 7 });
        }

        public SlotsServer Server { get { return Host.Server; } }

        public string Label(string path) => Host.Find(path).GetComponent<tk2dTextMesh>().text;

        public string Sprite(string path) => Host.Find(path).GetComponent<tk2dBaseSprite>().spriteName;

        public bool Enabled(string path) => Host.Find(path).GetComponent<Button>().IsEnabled;

        public static Game InRoom(ServerOptions options = null, int index = 0)
        {
            var game = new Game(null, options);
            game.EnterRoom(index);
            return game;
        }

        // Taps the grid lobby's room cell at index, accepts the download reminder when it asks.
        public void EnterRoom(int index = 0)
        {
            Host.Tap("LobbyScene/RowContainer/Content/WidgetLobbyRoom[" + index + "]");
            if (GameObject.Find("PopupReminder")) Host.Tap("PopupReminder/ButtonAccept");
            Host.Wait(3f);
        }

        // Asks (admin fake spin) for the next spin's 15 symbols, column by column.
        public void SendFakeSpin(string symbols)
        {
            var types = symbols.Split(' ').Select(Enum.Parse<LocoSlotsCheatManager.SlotType>).ToArray();
            LocoSlotsCheatManager.SendFakeSpin(new LocoSlotsCheatManager.FakeSpinDefinition(types, LocoSlotsCheatManager.FAKE_SPIN_ROWS));
        }

        public void FakeSpin(string symbols)
        {
            SendFakeSpin(symbols);
            Host.Wait(0.5f);
            Host.Tap("ButtonSpin");
            Host.Wait(5f);
        }

        public void Dispose()
        {
            FB.IsInitialized = Billing.AppStore.AnswerPaid = false;
            FB.PostedFeeds.Clear();
            Host.Stop();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }
}
