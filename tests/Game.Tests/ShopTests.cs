/*
 * Exercises the shop views against the test server and checks each purchase in three places: the
 * HUD's stars, cash or counters; the server's rows; and how many times the client sent a request,
 * counted by game.Calls. OpenShop and OpenSubShop open a view and then call Settled, which waits
 * out the loading overlay so taps do not land while offers load. SlideTo steps the overview's
 * slideshow to a given price. Most tests start from GameSession.AtHome, some with a hook that
 * changes the server data first, such as the stars; the daily bonus test logs in by itself so it
 * sees the popup.
 */
using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shops: offers, booster packs, stars, premium, building upgrades; global offers; the daily login bonus.</summary>
    public class ShopTests
    {
        private const string Shop = "/GameBootstrap/MainScreen/ShopView";
        private const string Hud = "/GameBootstrap/MainHud";
        private const string Popup = "/GameBootstrap/PopupView";

        /// <summary>
        /// Waits half a second first so an overlay that is about to appear is still caught, then
        /// steps until no LoadingOverlay shows.
        /// </summary>
        private static void Settled(GameSession game)
        {
            game.Wait(0.5f);
            Assert.True(game.StepUntil(() => !game.Shows("LoadingOverlay")), game.Show());
        }

        private static void OpenShop(GameSession game)
        {
            game.OpenMenuEntry("_btnShop");
            // The bare label prefix matches any price, so this passes once the slideshow shows any
            // offer.
            game.Sees(Shop + "/_priceLabel/_txtCurrentPrice: ");
            Settled(game);
        }

        /// <summary>Steps the offer slideshow right until the slide with this price is shown.</summary>
        private static void SlideTo(GameSession game, string price)
        {
            // The trailing newline makes the price match whole: "30" does not match a "300" line.
            string label = Shop + "/_priceLabel/_txtCurrentPrice: " + price + "\n";
            // At most 8 taps; if the price never shows, the Sees below fails.
            for (int i = 0; i < 8 && !game.Show().Contains(label); i++) {
                game.Do("click " + Shop + "/_btnSlideRight");
            }
            game.Sees(label);
        }

        /// <summary>A sub-shop from the shop's own buttons, once its offers have arrived.</summary>
        private static void OpenSubShop(GameSession game, string button, string view)
        {
            OpenShop(game);
            game.Do("click " + Shop + "/" + button);
            Assert.True(game.WaitFor(view), game.Show());
            Settled(game);
        }

        // ---- 35: the shop overview ----

        [Fact]
        public void ShopOverviewBuysTheGlobalOfferAndTheUserOfferForStars()
        {
            using (var game = GameSession.AtHome()) {
                OpenShop(game);
                SlideTo(game, "100");
                game.Sees("_txtName: Starter package");
                game.Do("click " + Shop + "/_btnBuy");
                // 100 stars paid, the package's 50,000 credited; bought once of once, so sold out.
                game.Sees(Hud + "/_txtBubbleStars: 400");
                game.Sees(Hud + "/_txtCash: 1,051,000");
                game.Sees(Shop + "/_btnBuy (disabled)");
                // Exactly one buy request for global offer 1.
                Assert.Equal(1, game.Calls("setElement \"global_shop_offer\" 1 \"buy\""));

                SlideTo(game, "30");
                game.Do("click " + Shop + "/_btnBuy");
                // The second offer costs 30 stars: 400 - 30 = 370, and afterwards the server has
                // no v_user_offer row left.
                game.Sees(Hud + "/_txtBubbleStars: 370");
                lock (game.Server.Sync) {
                    Assert.Empty(game.Server.Data.Rows("v_user_offer"));
                }
            }
        }

        [Fact]
        public void ShopOverviewBuysABoosterPackIntoTheCardDeck()
        {
            using (var game = GameSession.AtHome()) {
                // Two booster packs are seeded; the 50-star buy adds one (500 - 50 = 450 stars).
                game.Sees(Hud + "/_boosterDecksBubble/_txtCount: 2");
                OpenShop(game);
                SlideTo(game, "50");
                game.Do("click " + Shop + "/_btnBuy");
                game.Sees(Hud + "/_txtBubbleStars: 450");
                game.Sees(Hud + "/_boosterDecksBubble/_txtCount: 3");
                Assert.Equal(1, game.Calls("processData \"buyBoosterPackOffer\""));
                lock (game.Server.Sync) {
                    Assert.Equal(3, game.Server.Data.Rows("v_card_deck_booster").Count);
                }
            }
        }

        [Fact]
        public void TooFewStarsLeaveTheBuyButtonDisabled()
        {
            // 60 stars is below the 100-star starter package.
            using (var game = GameSession.AtHome(data => data.Stars = 60)) {
                OpenShop(game);
                SlideTo(game, "100");
                game.Sees(Shop + "/_btnBuy (disabled)");
                // A tap on the disabled button must send nothing: after a second there is no buy
                // request and the stars are unchanged.
                game.Do("click " + Shop + "/_btnBuy");
                game.Wait(1f);
                Assert.Equal(0, game.Calls("setElement \"global_shop_offer\""));
                game.Sees(Hud + "/_txtBubbleStars: 60");
            }
        }

        [Fact]
        public void AnOfferSoldOutMeanwhileShowsTheServersErrorAndCostsNothing()
        {
            using (var game = GameSession.AtHome()) {
                OpenShop(game);
                SlideTo(game, "100");
                // Marks offer 1 bought on the server after the client has shown it, so the client
                // still offers it and only the server refuses.
                lock (game.Server.Sync) {
                    game.Server.Data.Find("global_shop_offer", 1)["bought"] = 1;
                }
                game.Do("click " + Shop + "/_btnBuy");
                Assert.True(game.WaitFor("PopupView"), game.Show());
                game.Sees(Popup + "/_txtMessage: Sold out.");
                // The refusal costs nothing, and the stars stay at 500.
                game.Sees(Hud + "/_txtBubbleStars: 500");
            }
        }

        // ---- 36: booster packs ----

        [Fact]
        public void BoosterShopBuysThePromotedPacksIntoTheCardDeck()
        {
            using (var game = GameSession.AtHome()) {
                game.Sees(Hud + "/_boosterDecksBubble/_txtCount: 2");
                OpenSubShop(game, "_btnBoosterShop", "BoosterPacksShopView");
                // The rare slide with its bonus pack is selected first.
                game.Sees("BoosterPacksShopView/_txtShopTitle: Rare booster");
                game.Sees("BoosterPacksShopView/_priceLabel/_txtCurrentPrice: 120");
                game.Do("click /GameBootstrap/MainScreen/BoosterPacksShopView/_btnBuy");
                // 500 - 120 = 380 stars.
                game.Sees(Hud + "/_txtBubbleStars: 380");
                // 3+1 packs; the deck reloads on the server's hint and the badge counts them.
                game.Sees(Hud + "/_boosterDecksBubble/_txtCount: 6");
                lock (game.Server.Sync) {
                    Assert.Equal(6, game.Server.Data.Rows("v_card_deck_booster").Count);
                }
                // The other rarities are a swipe away.
                game.Do("swipe /GameBootstrap/MainScreen/BoosterPacksShopView/_itemsSlideShow left");
                game.Sees("BoosterPacksShopView/_txtShopTitle: Ultra rare booster");
            }
        }

        // ---- 37: stars for real money (the store stand-in: unpaid) ----

        [Fact]
        public void BuyingStarsFailsAsUnpaidAndAPaidOneWithoutReceiptShowsTheShopError()
        {
            using (var game = GameSession.AtHome()) {
                OpenSubShop(game, "_btnStarsShop", "StarsShopView");
                game.Sees("StarsShopView/_itemsSlideShow/_content/_prefabStarsSlide(Clone)/_txtName: 100 stars");
                game.Do("click /GameBootstrap/MainScreen/StarsShopView/_btnBuy");
                Settled(game);
                // An extra second so that a late popup would still appear before the check.
                game.Wait(1f);
                // Not paid: the store reports it cancelled, which shows nothing.
                Assert.False(game.Shows("PopupView"), game.Show());

                // The test's word that the player paid; the store gives no receipt, so the game
                // refuses it and asks the server nothing.
                UnityEngine.Purchasing.StandIn.Store.PayNextPurchase("stars_100");
                game.Do("click /GameBootstrap/MainScreen/StarsShopView/_btnBuy");
                Assert.True(game.WaitFor("PopupView"), game.Show());
                game.Sees(Popup + "/_txtMessage: The shop is not available right now.");
                // No SaiBookProduct request reaches the server, and the stars stay at 500.
                Assert.Equal(0, game.Calls("processData \"SaiBookProduct\""));
                game.Sees(Hud + "/_txtBubbleStars: 500");
            }
        }

        // ---- 38: premium ----

        [Fact]
        public void PremiumTrialIsBookedAndTheHudCountsItsDays()
        {
            using (var game = GameSession.AtHome()) {
                OpenSubShop(game, "_btnPremiumShop", "PremiumShopView");
                // The first premium offer is free and books 7 days.
                game.Sees("PremiumShopView/_txtStarsPrice: OFFER FREE");
                game.Sees("PremiumShopView/_txtPremiumState: No premium");
                game.Do("click /GameBootstrap/MainScreen/PremiumShopView/_btnBuy");
                game.Sees("PremiumShopView/_txtPremiumState: Premium active: 7 days left");
                game.Sees(Hud + "/_txtBubbleDays: 7 Days");
                // The next offer, a swipe away, costs stars and adds its days.
                game.Do("swipe /GameBootstrap/MainScreen/PremiumShopView/_itemsSlideShow left");
                // 200 stars for 30 more days: 7 + 30 = 37.
                game.Sees("PremiumShopView/_txtStarsPrice: 200");
                game.Do("click /GameBootstrap/MainScreen/PremiumShopView/_btnBuy");
                game.Sees(Hud + "/_txtBubbleDays: 37 Days");
                lock (game.Server.Sync) {
                    Assert.Equal(1, GameServer.GameData.Num(game.Server.Data.Account["v_is_premium"]));
                }
            }
        }

        // ---- 39: building upgrades ----

        [Fact]
        public void BuildingUpgradeIsBoughtAndAnActiveOneExtended()
        {
            using (var game = GameSession.AtHome()) {
                OpenSubShop(game, "_btnUpgradesShop", "UpgradesShopView");
                const string list = "/GameBootstrap/MainScreen/UpgradesShopView/_upgradesList/m_Content";
                // Nothing is selected yet, so Buy starts disabled.
                game.Sees("UpgradesShopView/_btnBuy (disabled)");
                // The arena upgrade, not yet booked.
                game.Do("click " + list + "/_prefabPremiumSlide(Clone)");
                game.Sees("UpgradesShopView/_priceLabel/_txtCurrentPrice: 80");
                game.Do("click /GameBootstrap/MainScreen/UpgradesShopView/_btnBuy");
                game.Sees("_txtContractDuration: <b>Duration:</b>\tActive for 365 days");
                game.Sees(Hud + "/_txtBubbleStars: 420");
                Settled(game);

                // The offers came anew and nothing is selected: the next tick's resources (a resume
                // ticks at once) leave Buy disabled, and a tap books nothing twice.
                int ticks = game.Calls("processData \"tick\"");
                game.Do("pause on");
                game.Do("pause off");
                Assert.True(game.StepUntil(() => game.Calls("processData \"tick\"") > ticks, 20f), game.Show());
                Settled(game);
                game.Sees("UpgradesShopView/_btnBuy (disabled)");
                game.Do("click /GameBootstrap/MainScreen/UpgradesShopView/_btnBuy");
                Settled(game);
                // Still exactly one buy for upgrade 0, so the tap on the disabled Buy sent none.
                Assert.Equal(1, game.Calls("setElement \"club_building_upgrades\" 0 \"buy\""));

                // The training camp, active for 5 more days: extended by its year (365).
                game.Do("click " + list + "/_prefabPremiumSlide(Clone)#1");
                game.Sees("UpgradesShopView/_priceLabel/_txtCurrentPrice: 100");
                game.Do("click /GameBootstrap/MainScreen/UpgradesShopView/_btnBuy");
                // 5 days left + 365 = 370 days; 420 - 100 = 320 stars.
                game.Sees("_txtContractDuration: <b>Duration:</b>\tActive for 370 days");
                game.Sees(Hud + "/_txtBubbleStars: 320");
                Assert.Equal(1, game.Calls("setElement \"club_building_upgrades\" 1 \"extend\""));
            }
        }

        // ---- 40: a global offer from an event ----

        [Fact]
        public void AnEventsGlobalOfferIsActivatedAndThenSoldInTheShop()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("click " + Hud + "/_btnEvents");
                Assert.True(game.WaitFor("GameEventNotificationsView"), game.Show());
                // The seeded "offer_general" event, last in the queue, carries the inactive offer.
                game.Do("click /GameBootstrap/MainScreen/GameEventNotificationsView/_queueButtons4");
                const string card = "/GameBootstrap/MainScreen/GameEventNotificationsView/_userEventWidget/_scrollRect/m_Content/UserEventGlobalOffer(Clone)";
                game.Sees(card + "/_txtName: Gold");
                game.Sees(card + "/_txtPrice: 150");
                game.Do("click " + card + "/_btnActivate");
                // The event's destination: the shop, which now sells the offer.
                Assert.True(game.WaitFor("ShopView"), game.Show());
                game.Sees("_txtName: Gold");
                // Activation is one request for offer 2, and the server then holds the offer as
                // active.
                Assert.Equal(1, game.Calls("setElement \"global_shop_offer\" 2 \"activate\""));
                lock (game.Server.Sync) {
                    Assert.Equal("active", game.Server.Data.Find("global_shop_offer", 2)["status"]);
                }
            }
        }

        // ---- 41: the daily login bonus ----

        [Fact]
        public void DailyLoginBonusIsShownAndPaidOncePerDay()
        {
            // A fresh session that logs in itself, so the day's first login pays the bonus; cash
            // is 1,001,000 after it.
            using (var game = new GameSession()) {
                Assert.True(game.LogIn(), game.Show());
                Assert.True(game.WaitFor("PopupView"), game.Show());
                game.Sees(Popup + "/_txtHeader: Bonus");
                game.Sees(Popup + "/_txtMessage: You received your daily login bonus.");
                game.Sees(Hud + "/_txtCash: 1,001,000");
                game.Do("click " + Popup + "/_btnClose");

                // Logged out and in again the same day: no second bonus.
                game.Do("click " + Hud + "/_btnMain");
                game.Do("click /GameBootstrap/MenuScreen/_btnLogout");
                Assert.True(game.LogIn(), game.Show());
                // Three seconds give a second bonus popup time to appear.
                game.Wait(3f);
                Assert.False(game.Shows("PopupView"), game.Show());
                // Calls counts over the whole session, across both logins, so a single bonus
                // request was sent in all.
                Assert.Equal(1, game.Calls("processData \"rewardLoginBonus\""));
                game.Sees(Hud + "/_txtCash: 1,001,000");
            }
        }
    }
}
