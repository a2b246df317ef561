/*
 * Tests cover both lobby scenes: the grid lobby, which is the default, and the spline lobby,
 * LobbyOldScene. Each is checked against the rooms the seeded server lists. They read the client's
 * ListRooms, room widgets found by path, and the lastroom player pref that the spline lobby saves
 * and restores across Game.Restart. Room options are edited before the Game is built, because the
 * server is created from them.
 */
using System.Linq;
using LocoSlots.Server;
using TaldaRio;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// These are path prefixes for the grid cells and the spline wagons. An index in brackets
        /// picks one of the same-named objects.
        /// </summary>
        const string Cell = "RowContainer/Content/WidgetLobbyRoom", Wagon = "ListRooms/WidgetLobbyOldRoom";

        /// <summary>
        /// Uses GameObject.Find, so an inactive object counts as not shown, the same as an absent
        /// one.
        /// </summary>
        static bool Shown(string path) { return GameObject.Find(path) != null; }

        /// <summary>
        /// Room names in the order the client holds them.
        /// </summary>
        static string[] Listed() { return ((LocoSlotsGameClient)GameClient.Instance).ListRooms.Select(r => r.RoomName).ToArray(); }

        [Fact]
        public void GridLobbyListsTheActiveRoomsWithTheirLockedStateAndPagesByItsArrows()
        {
            using var game = new Game();
            // Cells 0 and 1 are enabled, while cells 2 and 8 are locked.
            Assert.Equal(new[] { true, true, false, false }, new[] { 0, 1, 2, 8 }.Select(i => game.Enabled(Cell + "[" + i + "]")));
            Assert.Equal("Level 3", game.Label(Cell + "[2]/LabelLevel"));
            Assert.False(Shown(Cell + "/LabelLevel"));
            // Cell 8 has no level label at all, so Host.Find throws instead of returning null.
            Assert.Throws<System.ArgumentException>(() => game.Host.Find(Cell + "[8]/LabelLevel"));
            game.Host.Tap("ButtonRight");
            // The right arrow scrolls by one column, from columns 1-4 to 2-5.
            Assert.Contains("RowContainer (columns 2-5 of 5 in view)", game.Host.Show());
            game.Host.Tap("ButtonLeft");
            Assert.Contains("RowContainer (columns 1-4 of 5 in view)", game.Host.Show());
        }

        // active_rooms names room1..room8 (any case); room9 (MiniSlots) is not named, room10 (Fake) stays anyway.
        [Theory]
        [InlineData("LobbyScene")]
        [InlineData("LobbyOldScene")]
        public void ActiveRoomsFilterKeepsFakeRooms(string lobby)
        {
            var options = new ServerOptions { Seed = 7 };
            // The upper-case name checks that the active_rooms match ignores case.
            options.Rooms[1].Name = "ROOM2";
            using var game = new Game(lobby, options);
            Assert.Equal(new[] { "room1", "ROOM2", "room3", "room4", "room5", "room6", "room7", "room8", "room10" }, Listed());
        }

        /// <summary>
        /// Lists the room names of the wagons on the track in child order. GetComponentsInChildren
        /// without true skips inactive wagons.
        /// </summary>
        static string[] OnTrack(Game game)
        {
            return game.Host.Find("ListRooms").GetComponentsInChildren<WidgetLobbyOldRoom>().Select(w => w.Room.RoomName).ToArray();
        }

        [Fact]
        public void SplineLobbyPagesByThreeAndRestoresTheSavedTopRoom()
        {
            using var game = new Game("LobbyOldScene");
            game.Host.Wait(3f);
            Assert.Equal(new[] { "room1", "room2", "room3", "room4" }, OnTrack(game));
            Assert.False(Shown("ButtonLeft"));
            game.Host.Tap("ButtonRight");
            game.Host.Wait(4f);
            // One right tap moves the top room by three, so room4, the last wagon before, becomes
            // the first.
            Assert.Equal(new[] { "room4", "room5", "room6", "room7" }, OnTrack(game));
            Assert.Equal("0/1", game.Label(Wagon + "[3]/ListPoints3Level/LabelLevels"));
            game.Host.Tap("ButtonRight");
            game.Host.Wait(4f);
            // After the second tap the top index is 3 + 3 = 6, and it is saved under the lastroom
            // key.
            Assert.Equal(6, PlayerPrefs.GetInt("game.slots.lobby.lastroom"));

            game.Restart();
            game.Host.Wait(3f);
            // After the restart the spline resumes from the saved index 6. Only three wagons show,
            // because the list ends after room10.
            Assert.Equal(new[] { "room7", "room8", "room10" }, OnTrack(game));
            Assert.True(Shown("ButtonLeft") && !Shown("ButtonRight"));
            Assert.Empty(EngineLoop.Errors);
        }

        // Eight rooms: the top room runs 0, 3, 5 (clamped) and back 2, 0 (clamped); the arrow hides at each end.
        [Fact]
        public void PagingClampsAtBothEnds()
        {
            var options = new ServerOptions { Seed = 7 };
            // Dropping one room leaves eight, so the highest top index is 8 - 3 = 5. A right tap
            // from 3 stops at 5 instead of 6.
            options.Rooms.RemoveAt(7);
            using var game = new Game("LobbyOldScene", options);
            game.Host.Wait(3f);
            foreach (var (button, top, first) in new[] { ("ButtonRight", 3, "room4"), ("ButtonRight", 5, "room6"), ("ButtonLeft", 2, "room3"), ("ButtonLeft", 0, "room1") })
            {
                game.Host.Tap(button);
                game.Host.Wait(4f);
                Assert.Equal(top, PlayerPrefs.GetInt("game.slots.lobby.lastroom"));
                Assert.Equal(first, OnTrack(game)[0]);
                // The left arrow shows only above index 0, and the right arrow only below the last
                // index, 5.
                Assert.Equal((top > 0, top < 5), (Shown("ButtonLeft"), Shown("ButtonRight")));
            }
        }

        [Fact]
        public void RoomIsEnabledByActiveLevelAndCanJoin()
        {
            var options = new ServerOptions { Seed = 7 };
            // The inactive room and the one that cannot be joined should both read Locked. The
            // room lowered to level 1 should open.
            options.Rooms[0].Active = false;
            options.Rooms[1].CanJoin = false;
            options.Rooms[3].Level = 1;
            using (var grid = new Game(null, options))
            {
                Assert.Equal(new[] { "Locked", "Locked" }, new[] { 0, 1 }.Select(i => grid.Label(Cell + "[" + i + "]/LabelLevel")));
                Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 3 }.Select(i => grid.Enabled(Cell + "[" + i + "]")));
            }
            using var spline = new Game("LobbyOldScene", options);
            Assert.False(Shown(Wagon + "/LabelLevel") || Shown(Wagon + "/ButtonPlay"));
            Assert.Equal("Locked", spline.Label(Wagon + "[1]/LabelLevel"));
            Assert.Equal("Level 3", spline.Label(Wagon + "[2]/LabelLevel"));
            // Only the open level-1 room has a play button.
            Assert.NotNull(spline.Host.Find(Wagon + "[3]/ButtonPlay"));
        }
    }
}
