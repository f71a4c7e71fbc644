/*
 * Drives a running game session through UI commands ("click", "key") on scene paths, and checks
 * the result both in the text dump from game.Show() and in the server's data rows. Each test
 * either starts at home or edits the server data first and then logs in. It navigates with the
 * path constants and polls with StepUntil or WaitFor, because the client applies server answers
 * some steps later. The helpers at the end compose the routes the tests share: OpenPlayer before
 * sheet and card actions, and OpenLineup, OpenPicker and PutFelixLangOn for lineup edits. The
 * Assert.True checks carry game.Show() as their message, so a failure prints the screen that was
 * reached.
 */
using System.Collections.Generic;
using System.Linq;
using FluorineFx;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Player actions on the player sheets (training position, action cards, transfer list) and the
    /// lineup of a match (formation, tactic, preset, halftime card), against the server stand-in.
    /// </summary>
    public class LineupTests
    {
        /// <summary>
        /// OpenPlayer appends the row index to this path, so row 2 addresses ".../PlayerListRow2".
        /// </summary>
        private const string Home = "/GameBootstrap/MainScreen/HomeView/PlayerListWidget/_pnlRows/PlayerListRow";
        private const string Detail = "/GameBootstrap/MainScreen/PlayerDetailView";
        private const string Lineup = "/GameBootstrap/MainScreen/LineupView";
        private const string Change = "/GameBootstrap/MainScreen/LineupChangeView";
        /// <summary>
        /// Match rows are addressed by appending an index right after "(Clone)", as the menu-lineup
        /// test does with "4".
        /// </summary>
        private const string Matches = "/GameBootstrap/MainScreen/MatchesView/_scrollRectMatchItems/m_Content/MatchViewRowItem(Clone)";

        [Fact]
        public void TrainingPositionChangeIsSavedAndShowsTheMalus()
        {
            using (var game = GameSession.AtHome()) {
                OpenPlayer(game, 2, "Leon Wolf");
                game.Do("click " + Detail + "/_pnlPosSheetSheet/_dropdownPosition/ImgBtn");
                // The assertions below expect this entry, PnlListItem02, to be the midfielder
                // position, saved as training_type "MID".
                game.Do("click /GameBootstrap/DropdownList/PnlRows/PnlListItem02");
                game.Do("click " + Detail + "/_pnlPosSheetSheet/_btnOk");
                game.Do("click " + Detail + "/_pnlPosSheetSheet/_confirmButton/_btnYes");

                // GetValueOrDefault yields null while the row has no training_type, so the cast
                // and the comparison stay false and polling continues instead of throwing.
                Assert.True(game.StepUntil(() => (string) Row(game, "player", 102).GetValueOrDefault("training_type") == "MID"), game.Show());
                // The switch notice appears only once the client has the saved change, so it is
                // polled separately from the server row.
                Assert.True(game.StepUntil(() => game.Show().Contains("_pnlPosSheetSheet/_txtSwitchInfo: 14 days left")), game.Show());
                Assert.Contains("_dropdownPosition/TxtSelected: Midfielder", game.Show());
            }
        }

        [Fact]
        public void ActionCardChosenFromTheDeckHealsTheInjuredPlayer()
        {
            using (var game = GameSession.AtHome()) {
                // The helper opens the player in home row 6, who is stored as player 106, and
                // leaves the card previewed but not yet confirmed.
                PreviewCardOnTheInjuredPlayer(game);
                game.Do("click " + Detail + "/_pnlState/CardConfirmButton/_btnYes");

                // The indexer is used rather than GetValueOrDefault, so this expects injury_days
                // to exist on row 106 from the start.
                Assert.True(game.StepUntil(() => GameData.Num(Row(game, "player", 106)["injury_days"]) == 0), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains("_pnlState/_txtInjury: Healthy")), game.Show());
            }
        }

        [Fact]
        public void DecliningAPreviewedCardLeavesThePlayerUnchangedAndSendsNothing()
        {
            using (var game = GameSession.AtHome()) {
                PreviewCardOnTheInjuredPlayer(game);
                // While the card is only previewed, the sheet already shows its effect as colored
                // text; declining must restore the stored state.
                game.Sees(Detail + "/_pnlState/_txtInjury: <color=\"#909C2D\">Healthy</color>");
                game.Do("click " + Detail + "/_pnlState/CardConfirmButton/_btnCancel");

                // Cancel brings back the original injury text and the card button, which the next
                // line checks.
                game.Sees(Detail + "/_pnlState/_txtInjury: Bruised for 3 days");
                Assert.Contains("button " + Detail + "/_pnlState/CardSelectButton", game.Show());
                // The wait gives a late setElement call time to reach the call log before Called
                // checks that nothing was sent.
                game.Wait(2f);
                Assert.False(game.Called("setElement"));
                // Row 106 still holds 3 injury days, the same value the sheet shows after cancel.
                Assert.Equal(3, GameData.Num(Row(game, "player", 106)["injury_days"]));
            }
        }

        [Fact]
        public void FormCardFromTheTrainingCardsRaisesThePlayersForm()
        {
            using (var game = GameSession.AtHome()) {
                OpenPlayer(game, 2, "Leon Wolf");
                game.Do("click " + Detail + "/_pnlState/CardSelectButton");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
                // The training-card tab must be chosen before TapCard searches the list by name;
                // otherwise the card is not listed and TapCard fails.
                game.Do("click /GameBootstrap/CardDeckScreen/_btnTrainingCards");
                TapCard(game, "Form boost");
                game.Do("click /GameBootstrap/PopupView/_btnSelect");
                game.Do("click " + Detail + "/_pnlState/CardConfirmButton/_btnYes");

                // prop_form is read with Dbl and GetValueOrDefault, so a missing or non-integer
                // value still compares without throwing.
                Assert.True(game.StepUntil(() => GameData.Dbl(Row(game, "player", 102).GetValueOrDefault("prop_form")) == 25), game.Show());
            }
        }

        [Fact]
        public void PlayerPutOnTheTransferListLeavesTheSquad()
        {
            using (var game = GameSession.AtHome()) {
                OpenPlayer(game, 2, "Leon Wolf");
                game.Do("click " + Detail + "/_pnlTransferSheet/_btnOk");
                game.Do("click " + Detail + "/_pnlTransferSheet/_confirmButton/_btnYes");

                // Listing the player sets club_id on the server row to 0, which is what the poll
                // waits for.
                Assert.True(game.StepUntil(() => GameData.Num(Row(game, "player", 102)["club_id"]) == 0), game.Show());
                // The server data is shared with the running server, so every read of it takes
                // game.Server.Sync.
                lock (game.Server.Sync) {
                    Assert.Contains(game.Server.Data.Rows("transferplayer"), t => (string) t["surname"] == "Wolf");
                }
                game.Do("click /GameBootstrap/MainHud/_btnMain");
                // The home squad counter drops to 17/25, one fewer than the 18/25 the home view
                // shows in NavigationTests, and the player's name is gone from the dump.
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtSquadSize: 17/25")), game.Show());
                Assert.DoesNotContain("Leon Wolf", game.Show());
            }
        }

        [Fact]
        public void SaleWithinTwoDaysOfTheLastTradeIsRefusedWithAPopup()
        {
            // A plain session is used instead of AtHome so the server row can be changed before
            // the client logs in and loads it.
            using (var game = new GameSession()) {
                lock (game.Server.Sync) {
                    // last_trade is set one hour (3600 seconds) before now, inside the two-day
                    // window that blocks a sale.
                    game.Server.Data.Find("player", 102)["last_trade"] = GameData.NowStamp() - 3600;
                }
                game.LogInToHome();
                OpenPlayer(game, 2, "Leon Wolf");
                game.Do("click " + Detail + "/_pnlTransferSheet/_btnOk");
                game.Do("click " + Detail + "/_pnlTransferSheet/_confirmButton/_btnYes");

                // The refusal arrives as a popup with an INFO header; the test then confirms that
                // the server did not act.
                Assert.True(game.StepUntil(() => game.Shows("PopupView")), game.Show());
                Assert.Contains("/GameBootstrap/PopupView/_txtHeader: INFO", game.Show());
                lock (game.Server.Sync) {
                    // No on_transfer call appears in the call log, and club_id keeps its value of
                    // 10.
                    Assert.DoesNotContain(game.Server.CallLog, c => c.Contains("on_transfer"));
                    Assert.Equal(10, GameData.Num(game.Server.Data.Find("player", 102)["club_id"]));
                }
            }
        }

        [Fact]
        public void CardTappedInTheOpenDeckOnlyShowsItsInfo()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("click /GameBootstrap/MainHud/_btnCardDeck");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
                game.Do("click /GameBootstrap/CardDeckScreen/_btnActionCards");
                // Called without a name, TapCard taps the first BoosterCard in the list.
                TapCard(game);

                Assert.True(game.Shows("PopupView"), game.Show());
                // Opened from the HUD, with no player as target, the card popup offers no select
                // button.
                Assert.DoesNotContain("PopupView/_btnSelect", game.Show());
            }
        }

        [Fact]
        public void LineupWithOtherFormationAndTacticIsSavedForTheMatchAndItsPreset()
        {
            using (var game = GameSession.AtHome()) {
                OpenLineup(game);
                game.Do("click " + Lineup + "/_btnChange");
                Assert.True(game.WaitFor("LineupChangeView"), game.Show());
                game.Do("click " + Change + "/_btnFieldTactic/_button");
                Assert.True(game.WaitFor("LineupTacticSelectionView"), game.Show());
                game.Do("click /GameBootstrap/MainScreen/LineupTacticSelectionView/_btnPressing/_button");
                Assert.True(game.WaitFor("LineupChangeView"), game.Show());
                game.Do("click " + Change + "/_btnFieldFormation/_button");
                Assert.True(game.WaitFor("LineupFormationTypeSelectionView"), game.Show());
                // The formation entries share one prefab name, so the entry is found by its
                // "4-5-1" label rather than by its path.
                TapLabelled(game, "/GameBootstrap/MainScreen/LineupFormationTypeSelectionView/_scrollRect/m_Content", "4-5-1");
                Assert.True(game.WaitFor("LineupChangeView"), game.Show());
                // The preset toggle makes the save write the tactic into formation_preset 1 as
                // well as into the match lineup.
                game.Do("click " + Change + "/_toggleSaveToPreset");
                game.Do("click " + Change + "/_btnSave");

                Assert.True(game.StepUntil(() => game.Show().Contains(Lineup + "/_txtFormationLabel: 4-5-1")), game.Show());
                lock (game.Server.Sync) {
                    // formation_base_id2 of match 1004 points at the own club's lineup row; that
                    // row must now hold formation_type_id 3 and tactic prop_pressing.
                    ASObject formation = game.Server.Data.Find("formation_base", GameData.Num(game.Server.Data.Find("match", 1004)["formation_base_id2"]));
                    Assert.Equal(3, GameData.Num(formation["formation_type_id"]));
                    Assert.Equal("prop_pressing", formation["tactic"]);
                    Assert.Equal("prop_pressing", game.Server.Data.Find("formation_preset", 1)["tactic"]);
                }
            }
        }

        [Fact]
        public void MenuLineupAfterAnotherMatchsLineupShowsTheNextMatchWithItsOwnFormation()
        {
            // A 4-5-1 lineup is saved for the later match against Union Ostheim.
            using (var game = GameSession.AtHome(d => {
                // Row 2005 is cloned instead of edited, so the other match's lineup stays
                // unchanged; the copy becomes row 2007 for match 1005 with formation_type_id 3.
                var saved = (ASObject) GameData.Clone(d.Find("formation_base", 2005));
                saved["formation_base_id"] = 2007;
                saved["match_id"] = 1005;
                saved["formation_type_id"] = 3;
                d.Rows("formation_base").Add(saved);
                // The match row must point at the new lineup through formation_base_id1, or the
                // client would not find it.
                d.Find("match", 1005)["formation_base_id1"] = 2007;
            })) {
                game.OpenMenuEntry("_btnMatches");
                // WaitForText waits until the match row with suffix 4 shows the later opponent
                // before it is clicked.
                Assert.True(game.WaitForText(Matches + "4/_txtOpponent: Union Ostheim"), game.Show());
                game.Do("click " + Matches + "4");
                Assert.True(game.WaitFor("LineupView"), game.Show());
                game.Sees(Lineup + "/_txtFormationLabel: 4-5-1");
                game.OpenMenuEntry("_btnHome");
                Assert.True(game.WaitFor("HomeView"), game.Show());

                // After viewing the later match's 4-5-1 lineup, the menu's Lineup entry must go
                // back to the next match and show that match's own 4-4-2.
                OpenLineup(game);
                game.Sees(Lineup + "/_matchUpcomingSlide/_txtClub1: SV Nordhafen");
                game.Sees(Lineup + "/_txtFormationLabel: 4-4-2");
            }
        }

        [Fact]
        public void LineupOfAClubWithASeventhPresetDoesNotHangOnLoading()
        {
            using (var game = GameSession.AtHome(d => {
                // A copy of preset 5 is added with id 7 and slot 7, one more preset row than the
                // club has otherwise.
                var seventh = (ASObject) GameData.Clone(d.Find("formation_preset", 5));
                seventh["formation_preset_id"] = 7;
                seventh["slot"] = 7;
                d.Rows("formation_preset").Add(seventh);
            })) {
                game.OpenMenuEntry("_btnLineup");
                Assert.True(game.WaitFor("LineupView"), game.Show());
                // The check waits for the formation_preset request so the overlay test below runs
                // after the presets have been loaded.
                Assert.True(game.StepUntil(() => game.Called("getElements \"formation_preset\"")), game.Show());
                Assert.True(game.StepUntil(() => !game.Shows("LoadingOverlay")), game.Show());
                // Besides the overlay going away, the dump must not contain an IndexOutOfRange
                // error text.
                Assert.DoesNotContain("IndexOutOfRange", game.Show());
            }
        }

        [Fact]
        public void FelixLangCanBePutOnTheBenchAfterASaleShortenedTheSquad()
        {
            using (var game = GameSession.AtHome()) {
                // The bench striker's picker opens on Tim Busch, its last card; back to the lineup.
                OpenPicker(game, "/_lineupBench/_benchStriker");
                Assert.Contains("PlayerSelectionView/_txtName: 18 Tim Busch", game.Show());
                // The first Escape closes the picker and returns to the change view; the second
                // leaves the change view without saving.
                game.Do("key Escape");
                Assert.True(game.WaitFor("LineupChangeView"), game.Show());
                game.Do("key Escape");
                Assert.True(game.StepUntil(() => !game.Shows("LineupChangeView")), game.Show());
                // Leon Wolf is sold: the picker has one card less.
                game.OpenMenuEntry("_btnHome");
                Assert.True(game.WaitFor("HomeView"), game.Show());
                OpenPlayer(game, 2, "Leon Wolf");
                game.Do("click " + Detail + "/_pnlTransferSheet/_btnOk");
                game.Do("click " + Detail + "/_pnlTransferSheet/_confirmButton/_btnYes");
                // Polling the server row ensures the sale is stored before the lineup is opened
                // again with the shorter squad.
                Assert.True(game.StepUntil(() => GameData.Num(Row(game, "player", 102)["club_id"]) == 0), game.Show());
                game.Do("key Escape");
                Assert.True(game.WaitFor("HomeView"), game.Show());

                // After the sale the picker holds one card less, yet the player with number 8 must
                // still be found by name and land on the bench striker slot.
                PutFelixLangOn(game, "/_lineupBench/_benchStriker");
                Assert.Contains(Change + "/_lineupBench/_jerseyStriker/_txtNumber: 8", game.Show());
            }
        }

        /// <summary>From the lineup's change view: the slot, then Felix Lang (#8) in the player selection.</summary>
        private static void PutFelixLangOn(GameSession game, string slot)
        {
            OpenPicker(game, slot);
            // TextPath returns the path of the text that shows the name; cutting its last segment
            // gives the card, so "X/_txtName" becomes "X/_btnCard" below.
            string card = game.TextPath("/GameBootstrap/MainScreen/PlayerSelectionView/_scrollRectPlayerCards/m_Content", "Felix Lang");
            Assert.True(card != null, game.Show());
            game.Do("click " + card.Substring(0, card.LastIndexOf('/')) + "/_btnCard");
            game.Do("click /GameBootstrap/MainScreen/PlayerSelectionView/_btnChoose");
            // Choosing closes the picker, and the helper returns only once the change view is
            // back.
            Assert.True(game.WaitFor("LineupChangeView"), game.Show());
        }

        /// <summary>The lineup's change view, then the player selection of that slot.</summary>
        private static void OpenPicker(GameSession game, string slot)
        {
            OpenLineup(game);
            game.Do("click " + Lineup + "/_btnChange");
            Assert.True(game.WaitFor("LineupChangeView"), game.Show());
            game.Do("click " + Change + slot);
            Assert.True(game.WaitFor("PlayerSelectionView"), game.Show());
        }

        /// <summary>The player the server holds in that slot of match 1004's lineup.</summary>
        private static long SavedPlayer(GameSession game, string slot)
        {
            lock (game.Server.Sync) {
                // The match's formation_base_id2 leads to the lineup row; ?. and GetValueOrDefault
                // pass null on to Num when the row or the slot field such as player16_id is
                // absent.
                return GameData.Num(game.Server.Data.Find("formation_base", GameData.Num(game.Server.Data.Find("match", 1004)["formation_base_id2"]))?.GetValueOrDefault(slot));
            }
        }

        [Fact]
        public void PlayerPutOnTheBenchInPlaceOfAnotherIsSavedForTheMatch()
        {
            using (var game = GameSession.AtHome()) {
                PutFelixLangOn(game, "/_lineupBench/_benchStriker");
                Assert.Contains(Change + "/_lineupBench/_jerseyStriker/_txtNumber: 8", game.Show());
                // The change is only local until _btnSave sends it.
                game.Do("click " + Change + "/_btnSave");

                // The bench striker slot is stored as player16_id, and the poll waits for it to
                // hold player 107.
                Assert.True(game.StepUntil(() => SavedPlayer(game, "player16_id") == 107), game.Show());
                Assert.True(game.WaitFor("LineupView"), game.Show());
                game.Do("click " + Lineup + "/_btnChange");
                // Reopening the change view must show the saved bench player again, read back
                // rather than kept from the last edit.
                Assert.True(game.StepUntil(() => game.Show().Contains(Change + "/_lineupBench/_jerseyStriker/_txtNumber: 8")), game.Show());
            }
        }

        [Fact]
        public void PlayerPutOnAPitchPositionIsSavedForTheMatch()
        {
            using (var game = GameSession.AtHome()) {
                // Pitch position overlay Pos11 corresponds to the player11_id field checked after
                // saving.
                PutFelixLangOn(game, "/_playingFieldWidget/_positionOverlays/Pos11");
                game.Do("click " + Change + "/_btnSave");

                Assert.True(game.StepUntil(() => SavedPlayer(game, "player11_id") == 107), game.Show());
                // The lineup view's Pos11 jersey must show number 8 once the save has come back.
                Assert.True(game.StepUntil(() => game.Show().Contains(Lineup + "/_playingFieldWidget/_positionOverlays/Pos11/Jersey/_txtNumber: 8")), game.Show());
            }
        }

        [Fact]
        public void FormationAboveTheClubsCareerLevelIsLocked()
        {
            using (var game = GameSession.AtHome()) {
                OpenLineup(game);
                game.Do("click " + Lineup + "/_btnChange");
                Assert.True(game.WaitFor("LineupChangeView"), game.Show());
                game.Do("click " + Change + "/_btnFieldFormation/_button");
                Assert.True(game.WaitFor("LineupFormationTypeSelectionView"), game.Show());

                // 4-3-3 is locked, so tapping it must keep the selection view open instead of
                // returning to the change view.
                TapLabelled(game, "/GameBootstrap/MainScreen/LineupFormationTypeSelectionView/_scrollRect/m_Content", "4-3-3");
                Assert.True(game.Shows("LineupFormationTypeSelectionView"), game.Show());
            }
        }

        [Fact]
        public void HalftimeCardIsPlayedOnTheLineupAndRemovedAgain()
        {
            using (var game = GameSession.AtHome()) {
                OpenLineup(game);
                game.Do("click " + Lineup + "/_cardSlot/_btnChoose");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
                TapCard(game, "Defensive tactic");
                // Selecting the card from the lineup's card slot plays it on match 1004 without a
                // confirm step.
                game.Do("click /GameBootstrap/PopupView/_btnSelect");

                // The lineup row's card_id becomes 2, and below the card's stack row 2 is marked
                // played = 1.
                Assert.True(game.StepUntil(() => HalftimeCard(game, 1004) == 2), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains(Lineup + "/_cardSlot/_btnRemove")), game.Show());
                lock (game.Server.Sync) {
                    Assert.Equal(1, GameData.Num(game.Server.Data.Find("v_card_stack", 2)["played"]));
                }

                game.Do("click " + Lineup + "/_cardSlot/_btnRemove");
                // Removing the card sets card_id back to 0, and the slot offers _btnChoose again.
                Assert.True(game.StepUntil(() => HalftimeCard(game, 1004) == 0), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains(Lineup + "/_cardSlot/_btnChoose")), game.Show());
            }
        }

        // ---- helpers ----

        private static void OpenPlayer(GameSession game, int row, string name)
        {
            game.Do("click " + Home + row);
            Assert.True(game.WaitFor("PlayerDetailView"), game.Show());
            // The name is checked anywhere in the dump together with the detail name label,
            // because the view fills its texts after it opens.
            Assert.True(game.StepUntil(() => game.Show().Contains(Detail + "/_txtName: ") && game.Show().Contains(name)), game.Show());
        }

        /// <summary>The injured Lukas Berger's state sheet: the card button, the first card in the deck, its
        /// popup's select button (the sheet previews the card).</summary>
        private static void PreviewCardOnTheInjuredPlayer(GameSession game)
        {
            // Row 6 on the home list holds the injured player whose server row is 106.
            OpenPlayer(game, 6, "Lukas Berger");
            game.Do("click " + Detail + "/_pnlState/CardSelectButton");
            Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
            TapCard(game);
            game.Do("click /GameBootstrap/PopupView/_btnSelect");
        }

        /// <summary>Menu, then its Lineup entry.</summary>
        private static void OpenLineup(GameSession game)
        {
            game.OpenMenuEntry("_btnLineup");
            Assert.True(game.WaitFor("LineupView"), game.Show());
            // OpenLineup returns only once the formation label has text, which means the lineup
            // data has arrived.
            Assert.True(game.StepUntil(() => game.Show().Contains(Lineup + "/_txtFormationLabel: ")), game.Show());
        }

        /// <summary>Taps the card with that name in the open deck (null: the first card shown).</summary>
        private static void TapCard(GameSession game, string name = null)
        {
            const string Cards = "/GameBootstrap/CardDeckScreen/_cardsList/m_Content";
            // Without a name, ViewPath finds the first BoosterCard view under the list; with a
            // name, TextPath finds its text, and removing "/_txtCardInfo" leaves the card's own
            // path.
            string card = name == null ? game.ViewPath("BoosterCard", Cards) : game.TextPath(Cards, name)?.Replace("/_txtCardInfo", "");
            Assert.True(card != null, "no card in the deck\n" + game.Show());
            game.Do("click " + card);
            // Every tap must open the card popup, whether it is an info popup or one with a select
            // button.
            Assert.True(game.WaitFor("PopupView"), game.Show());
        }

        /// <summary>Taps the button of the list entry that shows the label (entries of one prefab share a name).</summary>
        private static void TapLabelled(GameSession game, string parentPath, string label)
        {
            string text = game.TextPath(parentPath, label);
            Assert.True(text != null, "nothing labelled " + label + " under " + parentPath + "\n" + game.Show());
            // For parent "P" and text "P/Entry(Clone)#2/_txtLabel", the part after "P/" is split
            // at '/' and its first segment "Entry(Clone)#2" gives "P/Entry(Clone)#2/_button".
            game.Do("click " + parentPath + "/" + text.Substring(parentPath.Length + 1).Split('/')[0] + "/_button");
        }

        /// <summary>
        /// The row is fetched under the lock, but its fields are read after the lock is released.
        /// </summary>
        private static ASObject Row(GameSession game, string type, long id)
        {
            lock (game.Server.Sync) {
                return game.Server.Data.Find(type, id);
            }
        }

        /// <summary>The halftime card row id on the own club's lineup for the match (0: none).</summary>
        private static long HalftimeCard(GameSession game, long matchId)
        {
            lock (game.Server.Sync) {
                ASObject match = game.Server.Data.Find("match", matchId);
                ASObject formation = game.Server.Data.Find("formation_base", GameData.Num(match["formation_base_id2"]));
                // The chain is match, then formation_base_id2, then that lineup row's card_id; ?.
                // passes null on to Num when no lineup row exists.
                return GameData.Num(formation?.GetValueOrDefault("card_id"));
            }
        }
    }
}
