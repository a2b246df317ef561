/*
 * Tests drive the in-room tournament panel: the ranking window, the tabs, the prize bands and the
 * payout when it ends. The first test fixes the bots' figures on the server's TournamentState and
 * plays a fake spin. The others feed widgets directly with TournamentPlayer and TournamentPrize
 * objects built from the SFSObject keys those classes read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LocoSlots.Server;
using Sfs2X.Entities.Data;
using TaldaRio;
using TaldaRio.Extensions;
using UnityEngine;
using Xunit;

namespace LocoSlots.Tests
{
    public class TournamentTests
    {
        /// <summary>
        /// Builds a ranking entry holding only an id and a position.
        /// </summary>
        static TournamentPlayer Entry(long id, int position)
        {
            var o = new SFSObject();
            o.PutLong("id", id);
            o.PutInt("position", position);
            return new TournamentPlayer(o);
        }

        /// <summary>
        /// Joins the label texts under parent1 to parent3 that are found. Rows that are missing or
        /// inactive are skipped, so fewer rows give a shorter string.
        /// </summary>
        static string Shown(string parent, string label) => string.Join(" ", Enumerable.Range(1, 3)
            .Select(i => GameObject.Find(parent + i)).Where(g => g != null).Select(g => g.transform.Find(label).GetComponent<tk2dTextMesh>().text));

        [Fact]
        public void SpinsRankThePlayerTheTabsShowTheServersFiguresAndTheFinishPaysAndOpensThePopup()
        {
            using var game = Game.InRoom(new ServerOptions { Seed = 7, TournamentLength = TimeSpan.FromSeconds(60) });
            TournamentState t = game.Server.GetTournament("room1");
            // Still bots: six of them ranked with 800..2800 coins won.
            for (int i = 0; i < 8; i++) { t.Bots[i].Rate = 0; t.Bots[i].Won = 400 * i; }
            Assert.Equal(t.Name, game.Label("TabLevel1/LabelTournamentName"));
            // The player has won nothing yet, so the full 500 entry threshold shows.
            Assert.Equal("Win 500 more to enter", game.Label("TournamentPre/LabelWinValue"));
            float closed = game.Host.Find("TabLevel1").transform.position.x;
            game.Host.Tap("ButtonOpenClose");
            game.Host.Wait(1f);
            Assert.True(game.Host.Find("TabLevel1").transform.position.x > closed);

            // Three right taps raise the bet so that the fake spin's win lands in the range
            // checked below.
            for (int i = 0; i < 3; i++) game.Host.Tap("SliderBet/ButtonRight");
            game.FakeSpin("Slot5 Wild Slot8 Slot6 Wild Slot9 Slot7 Wild Slot10 Slot8 Slot11 Slot4 Slot9 Slot10 Slot5");
            // A win of at least 500 enters the player, and under 800 keeps the player behind the
            // six bots at 800 or more, which puts the player seventh.
            Assert.True(t.Player.Won >= 500 && t.Player.Won < 800);
            Assert.Equal(t.Pot.ToString("0"), game.Label("LabelPricePoolValue").Replace(",", ""));
            // The window shows places 5 to 7, with the player's row third and drawn yellow.
            Assert.Equal("#5 #6 #7", Shown("WidgetTournamentRankingPlayer", "LabelPosition"));
            Assert.Equal("boxYellow", game.Host.Find("WidgetTournamentRankingPlayer3").GetComponent<tk2dSlicedSprite>().spriteName);

            game.Host.Tap("ButtonMore");
            // Nine players: eight bots and the player.
            Assert.Equal("9", game.Label("LabelPlayersValue"));
            Assert.Equal("1-100", game.Label("LabelLevelsValue"));
            Assert.Equal("#7", game.Label("TabLevel2/LabelPosition"));
            Assert.Equal("Prize: " + t.PrizeFor(7).ToStringLocale(), game.Label("TabLevel2/LabelPrize"));
            game.Host.Tap("CheckBoxAllPrizes");
            // The sixth prize band covers places 6 to 8.
            Assert.Equal("#6 TO #8", game.Label("WidgetTournamentPlacesPrizes6/LabelPlace"));
            Assert.Equal(t.PrizeFor(6).ToStringLocale(), game.Label("WidgetTournamentPlacesPrizes6/LabelPrize"));
            game.Host.Tap("CheckBoxTop");
            var client = (LocoSlotsGameClient)GameClient.Instance;
            Assert.Equal(string.Join(" ", new[] { -8, -7, -6 }.Select(id => client.GetBotName(id))), Shown("WidgetTournamentTopPlayer", "LabelName"));

            long coins = game.Server.Player.Coins, prize = t.PrizeFor(7);
            // Waiting out the 60-second length ends the tournament, pays the seventh place's prize
            // and opens the end popup.
            game.Host.Wait(60f);
            Assert.Equal(coins + prize, game.Server.Player.Coins);
            Assert.Equal("#7", game.Label("PopupGameTournamentEnd/LabelPosition"));
            Assert.Equal(prize.ToStringLocale(), game.Label("PopupGameTournamentEnd/LabelPlayerPrize"));
            Assert.Equal(client.GetBotName(-8), game.Label("PopupGameTournamentEnd/Winner1/LabelName"));
            Assert.Empty(EngineLoop.Errors);
        }
            // A three-row window around the player: first, middle, last, and a list shorter than the window.
        [Theory]
        [InlineData(0, 5, "#1 #2 #3")]
        [InlineData(2, 5, "#2 #3 #4")]
        [InlineData(4, 5, "#3 #4 #5")]
        [InlineData(1, 2, "#1 #2")]
        public void TheRankingWindowFollowsThePlayer(int player, int count, string shown)
        {
            using var game = Game.InRoom();
            var ranking = game.Host.Find("TabLevel1").GetComponentInChildren<WidgetGameTournamentRanking>(true);
            ranking.gameObject.SetActive(true);
            long me = GameClient.Instance.GetPlayerTalsavikId();
            // Entry i gets position i + 1; the player's entry takes the player's own id, and the
            // others take negative ids. The window centres on the player and clamps at either end
            // of the list.
            ranking.UpdateRanking(Enumerable.Range(0, count).Select(i => Entry(i == player ? me : -1 - i, i + 1)).ToList());
            Assert.Equal(shown, Shown("WidgetTournamentRankingPlayer", "LabelPosition"));
        }

        // Bands are inclusive ranges; a position past every band shows no prize.
        [Fact]
        public void TheTopThreeTakeTheirPrizeFromTheBandOfTheirPosition()
        {
            using var game = Game.InRoom();
            // Each tuple is a band's lowest place, highest place and prize.
            var prizes = new[] { (1, 1, 300L), (2, 5, 50L), (6, 8, 20L) }.Select(b =>
            {
                var o = new SFSObject();
                o.PutInt("minPosition", b.Item1);
                o.PutInt("maxPosition", b.Item2);
                o.PutLong("prize", b.Item3);
                return new TournamentPrize(o);
            }).ToList();
            // Place 1 falls in the first band, place 8 at the top of the 6-8 band, and place 9 in
            // no band.
            UnityEngine.Object.FindObjectOfType<WidgetGameTournamentTop>().UpdateTop(new List<TournamentPlayer> { Entry(-1, 1), Entry(-2, 8), Entry(-3, 9) }, prizes);
            Assert.Equal("Prize: 300 Prize: 20 Prize: 0", Shown("WidgetTournamentTopPlayer", "LabelPrize"));
        }
    }
}
