/*
 * Checks the pick bonus from trigger to credit. Trigger forces a spin with bonus symbols and
 * starts the bonus. PlayToTheEnd taps pickable objects until the server's BonusGame reports it has
 * finished. PrizesSum recomputes the expected credit from the server's own picks, and
 * CloseAndCheckCredit compares it with the shown total, the coins, the room state and the exit
 * back to the lobby. Each test reads the server's BonusGame right after the trigger, so the
 * expected values come from what the server actually drew.
 */
using System.Linq;
using LocoSlots.Server;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class BonusTests
    {
        static BonusGame Trigger(Game game, int room, int bonusSymbols = 3)
        {
            // A base grid with no bonus symbol; index i*3 is the top symbol of column i, so three
            // bonus symbols fill the top of columns one to three and four fill columns one to
            // four.
            string[] grid = "Slot4 Slot5 Slot6 Slot7 Slot8 Slot9 Slot10 Slot11 Slot4 Slot5 Slot6 Slot7 Slot8 Slot9 Slot10".Split(' ');
            for (int i = 0; i < bonusSymbols; i++) grid[i * 3] = "Bonus";
            game.FakeSpin(string.Join(" ", grid));
            Assert.True(game.Enabled("WidgetStart/ButtonPlay"));
            // Rooms are passed 0-based and named from one, so room 0 is room1.
            BonusGame bonus = game.Server.Player.Room("room" + (room + 1)).Bonus;
            game.Host.Tap("ButtonPlay");
            game.Host.Wait(3f);
            return bonus;
        }

        // Taps the first pickable object (or the next page's play) until the server ends the bonus; check runs
        // after each pick.
        static void PlayToTheEnd(Game game, BonusGame bonus, System.Action check = null)
        {
            // Each round waits a second, and at most 40 rounds run, so a bonus that never ends
            // fails at the assertion after the loop rather than hanging.
            for (int i = 0; i < 40 && !bonus.Finished; i++)
            {
                game.Host.Wait(1f);
                // A page-change button takes the round instead of a pick.
                if (GameObject.Find("ButtonPageIntermediatePlay")) { game.Host.Tap("ButtonPageIntermediatePlay"); continue; }
                // Picks only an active object that still accepts touches; while none does, for
                // example during animations, the round just waits again.
                WidgetGameBonusObject pick = Object.FindObjectsOfType<WidgetGameBonusObject>().FirstOrDefault(o => o.gameObject.activeInHierarchy && o.IsEnabled);
                if (!pick) continue;
                // TouchBegin followed by TouchEnd stands for a tap on the object.
                pick.TouchBegin();
                pick.TouchEnd();
                game.Host.Wait(4f);
                check?.Invoke();
            }
            Assert.True(bonus.Finished);
            // Gives the end widget time to appear before the caller reads its total.
            game.Host.Wait(8f);
        }

        // Coins picked, times the multiplicators picked, the bet per line and the bonus symbols' pt.
        static long PrizesSum(BonusGame bonus)
        {
            // Each pick names its page through the first entry of prizesLine and the object on
            // that page through selection.
            var picked = bonus.Picks.Select(p => bonus.Pages[p.GetIntArray("prizesLine")[0]][p.GetByte("selection")]).ToList();
            // Multiplicators multiply together starting from 1, so with none picked the coins are
            // not scaled. For example, coins of 20 and 30 with one multiplicator of 2, bet 1 and
            // Multiplier 3 give 50 × 2 × 1 × 3 = 300.
            int multiplier = picked.Where(o => o.Type == BonusGame.Multiplicator).Aggregate(1, (m, o) => m * o.Reward);
            return picked.Where(o => o.Type == BonusGame.Coins).Sum(o => o.Reward) * multiplier * bonus.Bet * bonus.Multiplier;
        }

        static void CloseAndCheckCredit(Game game, string room, long coinsBefore, long total)
        {
            // The end widget shows the total in locale format.
            Assert.Equal(total.ToStringLocale(), game.Label("WidgetEnd/LabelTotalWinEnd"));
            game.Host.Tap("ButtonClose");
            game.Host.Wait(1f);
            Assert.Null(GameObject.Find("WidgetGameBonusManager"));
            // The credit lands only when the end widget closes, and it is exactly the recomputed
            // total.
            Assert.Equal(coinsBefore + total, game.Server.Player.Coins);
            Assert.Equal(game.Server.Player.Coins.ToStringLocale(), game.Label("TopBar/LabelCoins"));
            Assert.Equal(RoomState.Idle, game.Server.Player.Room(room).State);
            game.Host.Tap("ButtonExitGame");
            game.Host.Wait(2f);
            // A null room name means the client has left the game room.
            Assert.Null(GameClient.Instance.GetRoomName());
        }

        [Theory]
        [InlineData(0, 7, "")]   // room1, single page with lives
        [InlineData(1, 7, "")]   // room2, multi line
        [InlineData(2, 8, "3")]  // room3, multi page: keys open pages 2 and 3
        public void ABonusPlayedToTheEndCreditsWhatItsPrizesSumTo(int room, int seed, string pages)
        {
            using var game = Game.InRoom(new ServerOptions { Seed = seed, StartLevel = 3 }, room);
            BonusGame bonus = Trigger(game, room);
            // Coins are read after the trigger, so the trigger spin's own bet and win are already
            // counted.
            long coins = game.Server.Player.Coins;
            PlayToTheEnd(game, bonus);
            Assert.Equal(pages, game.Label("LabelTotalRoomsUnlocked"));
            CloseAndCheckCredit(game, "room" + (room + 1), coins, PrizesSum(bonus));
        }

        // Four bonus symbols (pt 2) at bet 2: coins show reward x win multiplier x 4, dead and empty 0 (dead shows
        // nothing), multiplicators and extra picks their raw reward.
        [Theory]
        [InlineData(0, 3)]  // room1: lives
        [InlineData(3, 3)]  // room4: choices
        public void ASinglePageCountsLivesOrChoicesAndRevealsTheRestByTheRules(int room, int seed)
        {
            using var game = Game.InRoom(new ServerOptions { Seed = seed, StartLevel = 5 }, room);
            // One tap right raises the bet to 2, which together with four bonus symbols gives the
            // ×4 on coin values.
            game.Host.Tap("SliderBet/ButtonRight");
            BonusGame bonus = Trigger(game, room, 4);
            PlayToTheEnd(game, bonus, () =>
            {
                // Lives of 0 or more marks a lives bonus, anything else a choices bonus; in a
                // lives bonus the number of fully opaque life sprites must equal the lives spent
                // out of three.
                if (bonus.Lives >= 0)
                    Assert.Equal(3 - bonus.Lives, Enumerable.Range(1, 3).Count(i => game.Host.Find("SpriteLive" + i).GetComponent<tk2dSprite>().color.a == 1f));
                else Assert.Equal(bonus.Choices.ToString(), game.Label("Choices/LabelChoicesValue"));
            });
            // Objects that are active and have no animation running were never picked; their text
            // is the value revealed for them at the end.
            var untouched = Object.FindObjectsOfType<WidgetGameBonusSinglePageObject>().Where(o => o.gameObject.activeInHierarchy && o.GetComponent<TaldaRio.AnimationPlayer>().CurrentAnimationKey == null).Select(o => o.GetComponentInChildren<tk2dTextMesh>().text);
            // Expected values come from the server's first page, unselected objects only, in page
            // order; the comparison is ordered, so the widgets must be found in that same order.
            var expected = bonus.Pages[0].Where(o => !o.Selected).Select(o =>
                o.Type == BonusGame.Coins ? (o.Reward * bonus.WinMultiplier * 4).ToStringLocale() : o.Type == BonusGame.Dead ? ""
                : o.Type == BonusGame.Empty ? "0" : o.Type == BonusGame.Special ? "+" + o.Reward + " picks" : o.Reward.ToString());
            Assert.Equal(expected, untouched);
        }

        [Fact]
        public void EnteringARoomWithARunningBonusReplaysItsPicksWithoutCoinPopups()
        {
            using var game = new Game();
            // The running bonus is written straight into the server state before the client
            // enters, so entering must resume it.
            RoomState state = game.Server.Player.Room("room2");
            state.Bonus = new BonusGame(game.Server.Rooms[1], 1, 3, new System.Random(2));
            // Picks 1 and 2 are made on the server, so the client replays them rather than the
            // player.
            state.Bonus.Select(1);
            state.Bonus.Select(2);
            state.State = RoomState.InBonus;
            // Coins are read before entering, so the replay itself must not change them.
            long coins = game.Server.Player.Coins;
            game.Host.Tap("LobbyScene/RowContainer/Content/WidgetLobbyRoom[1]");
            // Entering a room with a running bonus first shows a reminder popup that must be
            // accepted.
            game.Host.Tap("PopupReminder/ButtonAccept");
            game.Host.Wait(5f);
            Assert.True(game.Enabled("WidgetStart/ButtonPlay"));
            Assert.Null(GameObject.Find("PopupGameWinCoins"));
            Assert.Equal(state.Bonus.TotalWin.ToStringLocale(), game.Label("WidgetBonusMultiLineSimple/LabelTotalWinValue"));
            // Line n's objects sit under SimpleObject(n-1); the index is the object's place on the
            // line.
            string Shown(int line, int i) => game.Label("Line" + line + "/WidgetGameBonusMultiLineSimpleLine/SimpleObject" + (line - 1) + "[" + i + "]/LabelValue");
            Assert.Equal((state.Bonus.Pages[0][state.Bonus.Picks[0].GetByte("selection")].Reward).ToString(), Shown(1, 1));
            Assert.Equal((state.Bonus.Pages[1][state.Bonus.Picks[1].GetByte("selection")].Reward).ToString(), Shown(2, 2));
            game.Host.Tap("ButtonPlay");
            BonusGame bonus = state.Bonus;
            PlayToTheEnd(game, bonus);
            CloseAndCheckCredit(game, "room2", coins, PrizesSum(bonus));
        }
    }
}
