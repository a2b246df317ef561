using System;
using System.IO;
using LocoSlots.Example;
using LocoSlots.Server;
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

        public void Dispose()
        {
            Host.Stop();
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
    }
}
