/*
 * Runs transfer-market and card-deck flows end to end, starting each test from a GameSession at
 * home. Each test navigates by clicking scene paths and then checks both the Show text and the
 * server's data. Private helpers wrap the navigation steps that several tests share, and each one
 * asserts that its target has appeared before returning. Transferplayer reads one numeric field of
 * a transferplayer row through GameData.Num, so the bid tests can compare stored amounts as long
 * values.
 */
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.View;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The transfer market (search, bid, watch list, history) and the card deck (browse, unpack, shelve).</summary>
    public class TransferAndCardTests
    {
        /// <summary>
        /// The path constants below are prefixes that tests extend with child names or row indexes.
        /// </summary>
        private const string Market = "/GameBootstrap/MainScreen/TransfermarketView";
        private const string BidSheet = "/GameBootstrap/MainScreen/TransferBidView/_pnlBid";
        private const string Deck = "/GameBootstrap/CardDeckScreen";
        /// <summary>
        /// Tests append a row index to this prefix, for example "3" for the fourth row of the home
        /// player list.
        /// </summary>
        private const string HomeRow = "/GameBootstrap/MainScreen/HomeView/PlayerListWidget/_pnlRows/PlayerListRow";
        private const string Detail = "/GameBootstrap/MainScreen/PlayerDetailView";

        /// <summary>Menu, Transfers, then the first results.</summary>
        private static void OpenMarket(GameSession game)
        {
            // Waits for the sixth result row (index 5), so callers can use at least six search
            // results.
            game.OpenMenuEntry("_btnTransfer");
            Assert.True(game.StepUntil(() => game.Show().Contains("TransferSearchItemView5/_txtName")), game.Show());
        }

        private static void OpenBidView(GameSession game, string row)
        {
            game.Do("click " + row);
            // Waits for the bid view to appear, since clicking a row does not open it in the same
            // step.
            Assert.True(game.StepUntil(() => game.Shows("TransferBidView")), game.Show());
        }

        /// <summary>
        /// Looks up the row by id and reads the key with GetValueOrDefault, then converts the value
        /// to long with GameData.Num.
        /// </summary>
        private static long Transferplayer(GameSession game, int id, string key) => GameData.Num(game.Server.Data.Find("transferplayer", id).GetValueOrDefault(key));

        /// <summary>The deck opened from the HUD once the booster decks have come in.</summary>
        private static void OpenDeck(GameSession game)
        {
            // Waits for the booster-deck fetch and then one more second before opening the deck,
            // so the deck opens with its boosters already loaded.
            Assert.True(game.StepUntil(() => game.Called("getData \"cardDeckBooster\"")), game.Show());
            game.Wait(1);
            game.Do("click /GameBootstrap/MainHud/_btnCardDeck");
            Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
        }

        [Fact]
        public void SearchingTheTransferMarketListsThePlayersOnOffer()
        {
            using (var game = GameSession.AtHome()) {
                OpenMarket(game);
                string rows = game.Show();
                // Search results start with Karl Meier, shown with a current bid of € 100.000.
                Assert.Contains(Market + "/_pnlSearchSheet/_scrollRectItems/m_Content/TransferSearchItemView0/_txtName: Karl Meier", rows);
                Assert.Contains("TransferSearchItemView0/_txtActBid: € 100.000", rows);
                Assert.Contains("TransferSearchItemView5/_txtName: Sami Klein", rows);
                Assert.Contains(game.Server.CallLog, call => call.StartsWith("getData \"transfers\""));
            }
        }

        [Fact]
        public void BiddingOnAPlayerPlacesTheBidAndPutsHimOnTheWatchList()
        {
            using (var game = GameSession.AtHome()) {
                OpenMarket(game);
                OpenBidView(game, Market + "/_pnlSearchSheet/_scrollRectItems/m_Content/TransferSearchItemView0");
                // The text "23:5" matches any time left from 23:50 to 23:59, so the seconds that
                // pass while the test runs do not break the check.
                Assert.Contains("_pnlBid/_txtTimeLeft: Auction ends in 23:5", game.Show());

                // Opens the bid input, types 150000 and confirms it.
                game.Do("click " + BidSheet + "/_bidButton");
                game.Do("type " + BidSheet + "/_inputBid 150000");
                game.Do("click " + BidSheet + "/_confirmButton/_btnYes");

                Assert.True(game.StepUntil(() => game.Show().Contains("_pnlBid/_txtYourBid: € 150.000")), game.Show());
                Assert.Contains("_pnlBid/_txtObserveBtnLabel: QUIT", game.Show());
                // The server now holds 150000 as the agent's maximum bid for player 1, placed by
                // club 10.
                Assert.Equal(150000, Transferplayer(game, 1, "agent_max_bid"));
                Assert.Equal(10, Transferplayer(game, 1, "bidder_club_id"));
                // Bidding also puts player 1 on the watch list.
                Assert.Contains(1L, game.Server.Data.Watchlist);
            }
        }

        [Fact]
        public void ABidBelowTheMinimumCannotBeConfirmed()
        {
            using (var game = GameSession.AtHome()) {
                OpenMarket(game);
                OpenBidView(game, Market + "/_pnlSearchSheet/_scrollRectItems/m_Content/TransferSearchItemView0");
                game.Do("click " + BidSheet + "/_bidButton");
                // The input's hint shows the minimum of € 100.000; the 99999 typed next is one
                // below it.
                Assert.Contains("_pnlBid/_inputBid: Minimum bid: € 100.000", game.Show());
                game.Do("type " + BidSheet + "/_inputBid 99999");

                Assert.Contains("_confirmButton/_btnYes (disabled)", game.Show());
                // Nothing is stored, so the maximum bid of player 1 still reads 0.
                Assert.Equal(0, Transferplayer(game, 1, "agent_max_bid"));
            }
        }

        [Fact]
        public void ObservingAndUnobservingAPlayerUpdatesTheWatchList()
        {
            using (var game = GameSession.AtHome()) {
                OpenMarket(game);
                // The second result row is player 2.
                OpenBidView(game, Market + "/_pnlSearchSheet/_scrollRectItems/m_Content/TransferSearchItemView1");
                game.Do("click " + BidSheet + "/_observeButton");
                Assert.True(game.StepUntil(() => game.Show().Contains("_pnlBid/_txtObserveBtnLabel: QUIT")), game.Show());
                // The watch list holds exactly player 2.
                Assert.Equal(new[] { 2L }, game.Server.Data.Watchlist);

                game.Do("click /GameBootstrap/MainHud/_btnMain");
                // Back in the market, the watch-list sheet shows the observed player, Ole Schulz.
                Assert.True(game.StepUntil(() => game.Show().Contains("_pnlObserveSheet/_scrollRectItems/m_Content/TransferObserveItemView0/_txtName: Ole Schulz")), game.Show());

                // Opened from the watch list, the last player unobserved sends the player back to the market.
                OpenBidView(game, Market + "/_pnlObserveSheet/_scrollRectItems/m_Content/TransferObserveItemView0");
                // Toggles observation off for the only player on the watch list.
                game.Do("click " + BidSheet + "/_observeButton");
                Assert.True(game.StepUntil(() => !game.Shows("TransferBidView") && game.Shows("TransfermarketView")), game.Show());
                Assert.Empty(game.Server.Data.Watchlist);
                // The server's observe flag for player 2 is back to 0.
                Assert.Equal(0, Transferplayer(game, 2, "v_observe"));
            }
        }

        [Fact]
        public void TheHistoryTabListsTheClubsPurchasesAndSales()
        {
            using (var game = GameSession.AtHome()) {
                OpenMarket(game);
                // The third tab button opens the history sheet.
                game.Do("click " + Market + "/_tabSheetButtonBar/_buttons2");
                Assert.True(game.StepUntil(() => game.Show().Contains("TransferHistoryItemView1/_txtName: T. Busch")), game.Show());
                // The sheet lists the club's transfers, with row 0 showing € 180.000.
                Assert.Contains("_pnlHistorySheet/_scrollRectItems/m_Content/TransferHistoryItemView0/_txtSv: € 180.000", game.Show());
            }
        }

        [Fact]
        public void TheCardDeckShowsEachCategoryWithItsStackCounts()
        {
            using (var game = GameSession.AtHome()) {
                OpenDeck(game);
                game.Do("click " + Deck + "/_btnTrainingCards");
                // The selected category's button becomes disabled.
                Assert.Contains(Deck + "/_btnTrainingCards (disabled)", game.Show());
                // Each of the category's three cards is listed.
                Assert.Equal(3, game.Show().Split('\n').Count(line => line.StartsWith("view BoosterCard " + Deck)));
                string card = game.ViewPath("BoosterCard", Deck + "/_cardsList");
                // Removing "\r" lets the trailing "\n" match the end of the line on either
                // line-ending style; with it, an amount of 3 cannot also match 30.
                Assert.Contains(card + "/_txtCardInfo: Fitness\n", game.Show().Replace("\r", ""));
                Assert.Contains(card + "/_txtCardAmount: 3\n", game.Show().Replace("\r", ""));

                // Clicking the card opens a popup headed with the card's name.
                game.Do("click " + card);
                Assert.True(game.StepUntil(() => game.Show().Contains("PopupView/_txtHeader: Fitness")), game.Show());
                game.Do("click /GameBootstrap/PopupView/_btnClose");

                // The deck button closes the deck (a slide that ends its command) and opens it again.
                game.Do("click /GameBootstrap/MainHud/_btnCardDeck");
                // The first click closes the deck and the second opens it again; both are waited
                // for.
                Assert.True(game.StepUntil(() => !game.Shows("CardDeckScreen")), game.Show());
                game.Do("click /GameBootstrap/MainHud/_btnCardDeck");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
            }
        }

        [Fact]
        public void UnpackingABoosterAndShelvingPutsItsCardsIntoTheStacks()
        {
            using (var game = GameSession.AtHome()) {
                OpenDeck(game);
                game.Do("click " + Deck + "/_btnBoosterDecks");
                // Waits for a booster pack prefab to appear in the list before clicking it.
                Assert.True(game.StepUntil(() => game.Show().Contains("_cardsList/m_Content/Prefabs/BoosterPack_")), game.Show());

                game.Do("click " + game.ViewPath("BoosterPack", Deck + "/_cardsList"));
                // The cards are laid out once the pack has burnt down; then the button reads "sort cards".
                Assert.True(game.StepUntil(() => game.Show().Contains("_boosterDeckUnpackWidget/_btnShelve: SORT CARDS")), game.Show());
                game.Do("click " + Deck + "/_boosterDeckUnpackWidget/_btnShelve");

                // Shelving sends sortCards to the server.
                Assert.True(game.StepUntil(() => game.Called("processData \"sortCards\"")), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains("/MainHud/_boosterDecksBubble/_txtCount: 1")), game.Show());
                // One booster remains both in the HUD bubble and on the server.
                Assert.Single(game.Server.Data.Rows("v_card_deck_booster"));
                // The pack's 5 cards, drawn at random, are added to the 30 the stacks held.
                Assert.Equal(35, game.Server.Data.Rows("v_card_stack").Sum(s => GameData.Num(s["amount"])));
            }
        }

        [Fact]
        public void WithNoBoosterLeftTheDeckSendsThePlayerToTheBoosterShop()
        {
            using (var game = GameSession.AtHome()) {
                OpenDeck(game);
                game.Do("click " + Deck + "/_btnBoosterDecks");
                Assert.True(game.StepUntil(() => game.Show().Contains("_cardsList/m_Content/Prefabs/BoosterPack_")), game.Show());
                // Open-all unpacks the remaining booster.
                game.Do("click " + Deck + "/_btnOpenAllDecks");
                // The cards are laid out once the pack has burnt down; then the button reads "sort cards".
                Assert.True(game.StepUntil(() => game.Show().Contains("_boosterDeckUnpackWidget/_btnShelve: SORT CARDS")), game.Show());
                game.Do("click " + Deck + "/_boosterDeckUnpackWidget/_btnShelve");
                // Shelved, the booster decks are read again: none is left, so the button leads to the shop.
                Assert.True(game.StepUntil(() => game.Show().Contains(Deck + "/_btnOpenAllDecks: GO TO SHOP")), game.Show());
                // After shelving, no booster rows are left on the server.
                Assert.Empty(game.Server.Data.Rows("v_card_deck_booster"));

                game.Do("click " + Deck + "/_btnOpenAllDecks");
                // With no booster left, the same button opens the booster shop.
                Assert.True(game.WaitFor("BoosterPacksShopView"), game.Show());
            }
        }

        [Fact]
        public void ContractCardSignsTheContractItsPreviewShows()
        {
            using (var game = GameSession.AtHome()) {
                // Home row 3 holds the player stored on the server as id 103.
                game.Do("click " + HomeRow + "3");
                Assert.True(game.WaitFor("PlayerDetailView"), game.Show());
                game.Do("click " + Detail + "/_pnlContract/CardSelectButton");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
                // TextPath finds the label that reads "Contract extension"; stripping
                // "/_txtCardInfo" from its path leaves the card itself to click.
                game.Do("click " + game.TextPath(Deck + "/_cardsList", "Contract extension").Replace("/_txtCardInfo", ""));
                Assert.True(game.WaitFor("PopupView"), game.Show());
                game.Do("click /GameBootstrap/PopupView/_btnSelect");
                game.Sees(Detail + "/_pnlContract/_dropdownContract/TxtSelected: 40 weeks");
                // The preview shows the card's 40-week contract at a wage of 4.900 €.
                Assert.Contains(Detail + "/_pnlContract/_txtNewWageValue: 4.900 €", game.Show());

                game.Do("click " + Detail + "/_pnlContract/CardConfirmButton/_btnYes");
                game.Sees(Detail + "/_pnlContract/_txtContTypeValue: 40 weeks");
                Assert.Contains(Detail + "/_pnlContract/_txtWageValue: 4.900 €", game.Show());
                // Confirming stores a wage of 4900 for player 103 on the server.
                Assert.Equal(4900, game.Server.Data.Find("player", 103)["wage"]);
            }
        }

        [Fact]
        public void TalentTrainingCardFillsThePlayersNextTalentSlot()
        {
            using (var game = GameSession.AtHome()) {
                // Home row 17 holds the player stored as id 117.
                game.Do("click " + HomeRow + "17");
                Assert.True(game.WaitFor("PlayerDetailView"), game.Show());
                // The talent bar shows the slot of the player's talent level full.
                TalentIcon[] slots = GameObject.Find(Detail + "/_pnlSkills/_pnlTalent").GetComponentsInChildren<TalentIcon>();
                // Exactly one slot shows its foreground before the card is used.
                Assert.Equal(1, slots.Count(slot => slot.ImgForeground.enabled));
                game.Do("click " + Detail + "/_pnlSkills/CardSelectButton");
                Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
                game.Do("click " + Deck + "/_btnTrainingCards");
                game.Do("click " + game.TextPath(Deck + "/_cardsList", "Talent training").Replace("/_txtCardInfo", ""));
                Assert.True(game.WaitFor("PopupView"), game.Show());
                game.Do("click /GameBootstrap/PopupView/_btnSelect");

                game.Do("click " + Detail + "/_pnlSkills/CardConfirmButton/_btnYes");
                // Applying the card fills a second slot.
                Assert.True(game.StepUntil(() => slots.Count(slot => slot.ImgForeground.enabled) == 2), game.Show());
                // The server marks the talent as activated for player 117.
                Assert.Equal(1, game.Server.Data.Find("player", 117)["talent_activated"]);
            }
        }
    }
}
