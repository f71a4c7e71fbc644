/*
 * Walks the own club's squad screens and checks the rendered text, the server's player and card
 * rows, and the requests sent. Details opens a session at home and taps a row of the home view's
 * player list; most tests start from the detail view it gives. Row 3 is Paul Hahn, player 103,
 * with number 4. PlayNicknameCard, Choose and ConfirmContract are the tap sequences for the name
 * and contract sheets. Text and ListItems read UI Text components from the Unity scene with
 * GameObject.Find, not from the game.Show() dump.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.View;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The squad: the team list and its sort, a player's details, and the own club's edits on the
    /// name and contract sheets (nickname card, jersey number, contract), against the server stand-in.
    /// </summary>
    public class SquadTests
    {
        private const string Detail = "/GameBootstrap/MainScreen/PlayerDetailView";
        private const string Team = "/GameBootstrap/MainScreen/TeamView";
        /// <summary>
        /// Rows are addressed by appending the index, from TeamViewItemView0 to TeamViewItemView17
        /// for the 18 players.
        /// </summary>
        private const string TeamRow = Team + "/_scrollRectItems/m_Content/TeamViewItemView";
        /// <summary>
        /// The row index is appended, as with TeamRow.
        /// </summary>
        private const string HomeRow = "/GameBootstrap/MainScreen/HomeView/PlayerListWidget/_pnlRows/PlayerListRow";

        [Fact]
        public void TeamListsTheSquadSortsItAndOpensThePlayerInTheListOrder()
        {
            using (var game = GameSession.AtHome()) {
                game.OpenMenuEntry("_btnTeam");
                Assert.True(game.WaitFor("TeamView"), game.Show());
                Assert.Contains(Team + "/_txtSquadSize: 18/25", game.Show());
                Assert.Contains(Team + "/_txtSpirit: 72", game.Show());
                Assert.Contains(TeamRow + "0/_txtName: Tom Keller", game.Show());
                // The client reports the view change to the server as a clientAction request.
                Assert.True(game.StepUntil(() => game.Server.CallLog.Contains("processData \"clientAction\" \"view_changed\" {screen:\"player\",viewName:\"team\"}")));

                // Sort button of the first column (strength): strongest first, then on the second
                // tap weakest first.
                game.Do("click " + Team + "/_imgSort1");
                // After the first tap, strength 7 is on top and 5 on row 17; the second tap swaps
                // them.
                Assert.Contains(TeamRow + "0/_txtColumn1: 7", game.Show());
                Assert.Contains(TeamRow + "17/_txtColumn1: 5", game.Show());
                game.Do("click " + Team + "/_imgSort1");
                Assert.Contains(TeamRow + "0/_txtColumn1: 5", game.Show());
                Assert.Contains(TeamRow + "17/_txtColumn1: 7", game.Show());
                // The top name in weakest-first order, matched against the detail view below.
                string first = Text(game, TeamRow + "0/_txtName");

                game.Do("click " + TeamRow + "0");
                Assert.True(game.WaitFor("PlayerDetailView"), game.Show());
                // EndsWith because the detail header puts the jersey number in front, as in "3
                // Leon Wolf".
                Assert.EndsWith(first, Text(game, Detail + "/_txtName"));
                // The detail view pages through the players in the list's order.
                Assert.Equal(first, Text(game, Detail + "/_pnlSlideshow/PlayerCardFull0/_txtName"));
            }
        }

        [Fact]
        public void PlayerDetailsShowTheTappedPlayerAndTheNextOnTap()
        {
            using (var game = Details(2)) {
                // Home row 2 is Leon Wolf, number 3, a defender with a 5.000 € wage.
                Assert.Equal("3 Leon Wolf", Text(game, Detail + "/_txtName"));
                Assert.Contains(Detail + "/_pnlInfo/_txtPosition: Defender", game.Show());
                Assert.Contains(Detail + "/_pnlContract/_txtWageValue: 5.000 €", game.Show());
                Assert.Contains(Detail + "/_pnlNameSheet/_dropdownNum/TxtSelected: 3", game.Show());

                // Tapping PlayerCardFull5 selects that player; the wait ends once the header ends
                // with that card's name.
                string other = Text(game, Detail + "/_pnlSlideshow/PlayerCardFull5/_txtName");
                game.Do("click " + Detail + "/_pnlSlideshow/PlayerCardFull5/_btnCard");
                Assert.True(game.StepUntil(() => Text(game, Detail + "/_txtName").EndsWith(other)), game.Show());
            }
        }

        [Fact]
        public void ASwipeOnThePlayerStripSelectsAnotherPlayer()
        {
            using (var game = Details(1)) {
                // Swipes the card strip, waits until the header changes, then waits two seconds
                // more before reading and returning the new header.
                string Swipe(string direction)
                {
                    string before = Text(game, Detail + "/_txtName");
                    game.Do("swipe " + Detail + "/_pnlPlayerCards " + direction);
                    Assert.True(game.StepUntil(() => Text(game, Detail + "/_txtName") != before), game.Show());
                    game.Wait(2f);
                    return Text(game, Detail + "/_txtName");
                }

                // Max Brandt's card lies near the strip's right end: left swipes reach its last card.
                Assert.Equal("2 Max Brandt", Text(game, Detail + "/_txtName"));
                string shown = Swipe("left");
                // The player now shown is one of the strip's cards ("<number> <name>").
                Assert.NotNull(game.TextPath(Detail + "/_pnlSlideshow", shown.Substring(shown.IndexOf(' ') + 1)));
                // Up to three more left swipes until Tom Keller, number 1, is shown.
                for (int i = 0; i < 3 && shown != "1 Tom Keller"; i++) {
                    shown = Swipe("left");
                }
                Assert.Equal("1 Tom Keller", shown);
                // A swipe right from the last card selects another player.
                Swipe("right");
            }
        }

        [Fact]
        public void NicknameCardGivesThePlayerTheTypedNickname()
        {
            using (var game = Details(3)) {
                // Hammer is stored on the server's player 103, shown in quotes in the header, and
                // card 4 in the stack is marked played.
                PlayNicknameCard(game, "Hammer");
                Assert.True(game.StepUntil(() => Equals(game.Server.Data.Find("player", 103).GetValueOrDefault("nickname"), "Hammer")));
                Assert.True(game.StepUntil(() => Text(game, Detail + "/_txtName") == "4 Paul \"Hammer\" Hahn"), game.Show());
                Assert.Equal(1, game.Server.Data.Rows("v_card_stack").Single(s => Equals(s["card_id"], 4))["played"]);
            }
        }

        [Fact]
        public void JerseyNumberFromTheListIsStoredAndShown()
        {
            using (var game = Details(3)) {
                Choose(game, Detail + "/_pnlNameSheet/_dropdownNum", "19");
                // Number 19 is stored as trikot_number and leads the header.
                Assert.True(game.StepUntil(() => Equals(game.Server.Data.Find("player", 103)["trikot_number"], 19)));
                Assert.True(game.StepUntil(() => Text(game, Detail + "/_txtName") == "19 Paul Hahn"), game.Show());
            }
        }

        [Fact]
        public void NewContractIsConfirmedAndShown()
        {
            using (var game = Details(3)) {
                // For 52 weeks the new wage of 4.800 € shows before confirming and becomes the
                // wage after.
                Choose(game, Detail + "/_pnlContract/_dropdownContract", "52 weeks");
                Assert.Contains(Detail + "/_pnlContract/_txtNewWageValue: 4.800 €", game.Show());
                ConfirmContract(game);
                Assert.True(game.StepUntil(() => Equals(game.Server.Data.Find("player", 103)["v_contract_duration"], 52)));
                Assert.True(game.StepUntil(() => game.Show().Contains(Detail + "/_pnlContract/_txtContTypeValue: 52 weeks")), game.Show());
                Assert.Contains(Detail + "/_pnlContract/_txtWageValue: 4.800 €", game.Show());
            }
        }

        [Fact]
        public void ContractNoLongerOfferedShowsTheServersRefusalAndKeepsTheOldTerms()
        {
            using (var game = Details(3)) {
                Choose(game, Detail + "/_pnlContract/_dropdownContract", "52 weeks");
                // The 52-week offer, index 2 of the player's v_available_contracts, is made
                // invalid on the server after it was chosen, so only the server refuses it.
                lock (game.Server.Sync) {
                    var offers = (object[])game.Server.Data.Find("player", 103)["v_available_contracts"];
                    ((FluorineFx.ASObject)offers[2])["valid"] = 0;
                }
                ConfirmContract(game);
                Assert.True(game.StepUntil(() => game.Show().Contains("/GameBootstrap/PopupView/_txtMessage: This contract is not offered.")), game.Show());
                // The old 26-week contract and its 5.000 € wage remain.
                Assert.Equal(26, game.Server.Data.Find("player", 103)["v_contract_duration"]);
                Assert.Contains(Detail + "/_pnlContract/_txtContTypeValue: 26 weeks", game.Show());
                Assert.Contains(Detail + "/_pnlContract/_txtWageValue: 5.000 €", game.Show());
            }
        }

        [Fact]
        public void JerseyListOffersOnlyFreeNumbersAndTheOwn()
        {
            using (var game = Details(3)) {
                game.Do("click " + Detail + "/_pnlNameSheet/_dropdownNum/ImgBtn");
                var items = ListItems().Select(t => t.text).ToList();
                // The player's own 4 comes first, then 19 through 99 (Range(19, 81)), and no other
                // number appears.
                Assert.Equal(new[] { "4" }.Concat(Enumerable.Range(19, 81).Select(n => n.ToString())), items);
            }
        }

        [Fact]
        public void UnchangedNicknameOrNumberSendsNothing()
        {
            using (var game = Details(3)) {
                // An empty nickname and the current number 4 change nothing. Within two seconds no
                // setElement is sent, the nickname shows its empty mark, and card 4 stays
                // unplayed.
                PlayNicknameCard(game, "");
                Choose(game, Detail + "/_pnlNameSheet/_dropdownNum", "4");
                game.Wait(2f);
                Assert.DoesNotContain(game.Server.CallLog, c => c.StartsWith("setElement"));
                Assert.Contains(Detail + "/_pnlNameSheet/_txtNickCurrentValue: ––", game.Show());
                Assert.Equal(0, game.Server.Data.Rows("v_card_stack").Single(s => Equals(s["card_id"], 4))["played"]);
            }
        }

        /// <summary>The details of the own squad's row on the home view's player list.</summary>
        private static GameSession Details(int homeRow)
        {
            // The caller owns the returned session and disposes it with using.
            GameSession game = GameSession.AtHome();
            // Waits until that row shows a name, so the player list has loaded before the tap.
            Assert.True(game.StepUntil(() => game.Show().Contains(HomeRow + homeRow + "/_txtName")), game.Show());
            game.Do("click " + HomeRow + homeRow);
            Assert.True(game.WaitFor("PlayerDetailView"), game.Show());
            return game;
        }

        /// <summary>Name sheet: the card button, the nickname card in the deck, its popup's select
        /// button, the typed nickname, then the card's confirm.</summary>
        private static void PlayNicknameCard(GameSession game, string nickname)
        {
            game.Do("click " + Detail + "/_pnlNameSheet/CardSelectButton");
            Assert.True(game.WaitFor("CardDeckScreen"), game.Show());
            // Single fails unless the deck holds exactly one card, which must be card/4.
            var card = GameObject.Find("/GameBootstrap/CardDeckScreen/_cardsList/m_Content").GetComponentsInChildren<BoosterCard>().Single();
            Assert.Equal("card/4", card.CardId);
            game.Do("click " + game.ViewPath("BoosterCard", "/GameBootstrap/CardDeckScreen/_cardsList"));
            Assert.True(game.WaitFor("PopupView"), game.Show());
            game.Do("click /GameBootstrap/PopupView/_btnSelect");
            game.Do("type " + Detail + "/_pnlNameSheet/_inputNick " + nickname);
            game.Do("click " + Detail + "/_pnlNameSheet/CardConfirmButton/_btnYes");
        }

        /// <summary>Contract sheet: OK, then yes on the confirm pair.</summary>
        private static void ConfirmContract(GameSession game)
        {
            game.Do("click " + Detail + "/_pnlContract/_btnOk");
            game.Do("click " + Detail + "/_pnlContract/_confirmButton/_btnYes");
        }

        /// <summary>Opens the dropdown and taps the row with the text.</summary>
        private static void Choose(GameSession game, string dropdownPath, string item)
        {
            game.Do("click " + dropdownPath + "/ImgBtn");
            // TextPath gives the path of the text under PnlRows that reads item, or null when none
            // does.
            string row = game.TextPath("/GameBootstrap/DropdownList/PnlRows", item);
            Assert.True(row != null, game.Show());
            // The row is the text's parent: the last path segment is cut off and the parent is
            // tapped.
            game.Do("click " + row.Substring(0, row.LastIndexOf('/')));
        }

        private static Text[] ListItems()
        {
            // Every Text under PnlRows in depth-first hierarchy order, which is the order the list
            // shows.
            return GameObject.Find("/GameBootstrap/DropdownList/PnlRows").GetComponentsInChildren<Text>();
        }

        private static string Text(GameSession game, string path)
        {
            GameObject found = GameObject.Find(path);
            // Returns an empty string when nothing is at the path, so name comparisons in waits
            // keep stepping instead of throwing.
            return found == null ? "" : found.GetComponent<Text>().text;
        }
    }
}
