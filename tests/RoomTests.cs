/*
 * Tests cover entering and leaving slot rooms: the download reminder for a bundle that is not
 * cached, Play Now on the welcome popup, a bundle load failure, and the jackpot banner. The
 * current scene is identified by the class name of GameController's scene object. The joined room
 * comes from GameClient.GetRoomName, which is null back in the lobby.
 */
using System.Linq;
using LocoSlots.Server;
using TaldaRio;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class RoomTests
    {
        /// <summary>
        /// Returns the scene object's class name, such as LocoSlotsGameScene or
        /// LocoSlotsLobbyScene.
        /// </summary>
        internal static string Scene() => GameController.GetCurrentScene().GetType().Name;

        [Fact]
        public void EnteringANotCachedRoomAsksDownloadsAndJoinsAndExitReturns()
        {
            using var game = new Game();
            game.Host.Tap("LobbyScene/RowContainer/Content/WidgetLobbyRoom");
            Assert.Contains("download", game.Label("PopupReminder/LabelMessage"));
            // The reminder only asks; nothing is downloaded until it is accepted.
            Assert.False(AssetBundleManager.IsBundleDownloaded("SlotPrefabsRoom1"));
            game.Host.Tap("PopupReminder/ButtonAccept");
            game.Host.Wait(3f);
            Assert.True(AssetBundleManager.IsBundleDownloaded("SlotPrefabsRoom1"));
            Assert.Equal("LocoSlotsGameScene", Scene());
            Assert.Equal("room1", GameClient.Instance.GetRoomName());
            Assert.Equal("10", game.Label("SliderLines/LabelValue"));

            game.Host.Tap("ButtonExitGame");
            game.Host.Wait(2f);
            Assert.Equal("LocoSlotsLobbyScene", Scene());
            Assert.Null(GameClient.Instance.GetRoomName());
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void PlayNowOnTheWelcomePopupJoinsThePlayNowRoom()
        {
            using var game = new Game();
            game.Host.Tap("PopupWelcome/ButtonPlayNow");
            game.Host.Wait(3f);
            Assert.Equal("room1", GameClient.Instance.GetRoomName());
            Assert.Equal("LocoSlotsGameScene", Scene());
        }

        [Fact]
        public void ARoomWhoseBundlesCannotLoadShowsTheErrorAndStaysInTheLobby()
        {
            using var game = new Game();
            // Set after the Game has booted, so the lobby loads normally and only the room's
            // bundles fail.
            GameController.Settings["content_folder"] = "NoContent";
            game.EnterRoom();
            Assert.Equal(Locales.Instance.Get("SlotsErrors.FailedToLoadRoomBundles"), game.Label("PopupError/LabelMessage"));
            Assert.Equal("LocoSlotsLobbyScene", Scene());
            Assert.Null(GameClient.Instance.GetRoomName());
        }

        [Fact]
        public void TheJackpotBannerShowsTheLargestPotAskedEveryTenSeconds()
        {
            using var game = new Game();
            long Shown() => long.Parse(game.Label("LabelJackpotValue").Replace(",", ""));
            // Only Normal rooms count toward the banner, and the shown value may differ from the
            // largest pot by up to 100.
            Assert.Equal(game.Server.Rooms.Where(r => r.Type == RoomType.Normal).Max(r => game.Server.GetTournament(r.Name).Pot), Shown(), 100.0);
            game.Server.GetTournament("room3").Pot = 5000000;
            game.Host.Wait(5f);
            // Five seconds on, the banner has not asked again, so it still shows the old value.
            Assert.True(Shown() < 5000000);
            game.Host.Wait(5f);
            // After ten seconds it shows the raised pot, with up to 1000 of growth allowed.
            Assert.InRange(Shown(), 5000000, 5001000);
        }
    }
}
