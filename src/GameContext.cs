/*
 * Sets up the game's strange MVCSContext and starts it. mapBindings scans annotated classes, binds
 * the unannotated mediators, makes shared state and every game signal one instance each, gives
 * each ViewElementType its own named GameObject pool, and binds commands to signals: first by
 * reflection over FiredByAttribute, then from a hand-written list. Launch dispatches the shared
 * StartSignal, so anything bound to it runs once all bindings exist.
 */
using System;
using System.Linq;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using strange.extensions.context.impl;
using strange.extensions.pool.api;
using strange.extensions.pool.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS
{
    /// <summary>
    /// The game's root context: binds the services, signals, commands, pools and mediators, then
    /// dispatches StartSignal.
    /// </summary>
    public class GameContext : MVCSContext
    {
        /// <summary>
        /// The engine's built-in UI layer, given to pooled view elements.
        /// </summary>
        private const int UiLayer = 5;

        /// <summary>
        /// The MonoBehaviour passed in becomes the context's view; all binding work happens in the
        /// overrides below, not here.
        /// </summary>
        public GameContext(MonoBehaviour view) : base(view)
        {
        }

        /// <summary>
        /// The implicit scan over "ELVABEX.MVCS" picks up [Implements] services and [Mediates]
        /// mediators; the explicit bindings after it cover the classes the scan cannot find.
        /// </summary>
        protected override void mapBindings()
        {
            // [Implements] services and [Mediates] mediators
            implicitBinder.ScanForAnnotatedClasses(new[] { "ELVABEX.MVCS" });

            // mediators without [Mediates]
            mediationBinder.Bind<DebugSystemInfo>().To<DebugSystemInfoMediator>();
            // These views carry no [Mediates], so without these two lines they would get no
            // mediator.
            mediationBinder.Bind<TransferBidView>().To<TransferBidViewMediator>();

            // shared state
            injectionBinder.Bind<IConfig>().To<GameConfig>().ToSingleton();
            // ToSingleton with no To binds the class to itself, so each injection of GameTime and
            // of the classes below receives the same instance.
            injectionBinder.Bind<GameTime>().ToSingleton();
            injectionBinder.Bind<GameLoca>().ToSingleton();
            injectionBinder.Bind<GameConversion>().ToSingleton();
            injectionBinder.Bind<ServiceCache>().ToSingleton();
            injectionBinder.Bind<ViewController>().ToSingleton();
            injectionBinder.Bind<TickController>().ToSingleton();
            injectionBinder.Bind<LivetickerController>().ToSingleton();
            injectionBinder.Bind<InAppBillingManager>().ToSingleton();
            injectionBinder.Bind<PushNotificationController>().ToSingleton();

            // one per server call
            injectionBinder.Bind<PellanixResponse>().To<PellanixResponse>();

            // pools of view elements, one per ViewElementType, each from "Prefabs/<name>"
            foreach (ViewElementType name in Enum.GetValues(typeof(ViewElementType)))
            {
                // Each enum value's name forms the Resources path, e.g.
                // ViewElementType.LivetickerSnippet gives "Prefabs/LivetickerSnippet". Every pool
                // is a separate object with its own provider, given that path and the UI layer.
                var pool = new Pool<GameObject> { instanceProvider = new ResourceInstanceProvider("Prefabs/" + name, UiLayer) };
                // All six pools share the type IPool<GameObject> and differ only by name. A
                // consumer must therefore inject with the matching ViewElementType as name, e.g.
                // BoosterPack, or it gets no pool.
                injectionBinder.Bind<IPool<GameObject>>().ToValue(pool).ToName(name);
            }

            // every signal is one shared instance
            foreach (Type signalType in GetType().Assembly.GetTypes().Where(IsGameSignal))
            {
                // Because the list comes from scanning the assembly, a new signal class that
                // passes IsGameSignal is bound as a singleton with no change here. Dispatcher and
                // listeners then always share one instance.
                injectionBinder.Bind(signalType).ToSingleton();
            }

            // commands that name their signal with [FiredBy]
            foreach (Type commandType in GetType().Assembly.GetTypes())
            {
                // Inherit is false, so a command picks up no FiredBy from its base class.
                // AllowMultiple is false on the attribute, so a class has at most one, and null
                // means none.
                var firedBy = (FiredByAttribute)Attribute.GetCustomAttribute(commandType, typeof(FiredByAttribute), false);
                if (firedBy == null)
                {
                    // Most types in the assembly are not commands and carry no FiredBy, so they
                    // are skipped here.
                    continue;
                }
                // The signal type comes from the attribute and the command type from the scan, so
                // one annotated class yields exactly one binding.
                var binding = commandBinder.Bind(firedBy.SignalType).To(commandType);
                if (firedBy.Once)
                {
                    // The binding ends after the signal's first dispatch, so later dispatches no
                    // longer run this command.
                    binding.Once();
                }
            }

            // the other commands
            commandBinder.Bind<ActivateAccountClubSignal>().To<ActivateAccountClubCommand>();
            // Signals in this list are not bound through FiredBy. Each is paired by hand with the
            // one command it fires.
            commandBinder.Bind<ActivateGlobalOfferRequestSignal>().To<ActivateGlobalOfferCommand>();
            commandBinder.Bind<BookBoosterPackOfferRequestSignal>().To<BookBoosterPackOfferCommand>();
            commandBinder.Bind<BookBuildingUpgradeOfferRequestSignal>().To<BookBuildingUpgradeOfferCommand>();
            commandBinder.Bind<BookGlobalOfferRequestSignal>().To<BookGlobalOfferCommand>();
            commandBinder.Bind<BookPremiumOfferRequestSignal>().To<BookPremiumOfferCommand>();
            commandBinder.Bind<BookStarsOfferRequestSignal>().To<BookStarsOfferCommand>();
            commandBinder.Bind<BookUserOfferRequestSignal>().To<BookUserOfferCommand>();
            commandBinder.Bind<CollectDailyLoginBonusSignal>().To<CollectDailyLoginBonusCommand>();
            commandBinder.Bind<CollectUserEventRequestSignal>().To<CollectUserEventCommand>();
            commandBinder.Bind<AccountClubAggregateRequestSignal>().To<DeliverAccountClubAggregateCommand>();
            commandBinder.Bind<AccountEntityRequestSignal>().To<DeliverAccountEntityCommand>();
            commandBinder.Bind<AccountSettingPushNotificationRequestSignal>().To<DeliverAccountSettingPushNotificationCommand>();
            commandBinder.Bind<BoosterPackOffersRequestSignal>().To<DeliverBoosterpackOffersCommand>();
            commandBinder.Bind<BuddylistAggregateRequestSignal>().To<DeliverBuddylistAggregateCommand>();
            commandBinder.Bind<CardDeckBoosterAggregateRequestSignal>().To<DeliverCardDeckBoosterAggregateCommand>();
            commandBinder.Bind<CareerFeaturesEntityRequestSignal>().To<DeliverCareerFeaturesCommand>();
            commandBinder.Bind<ClubEntityRequestSignal>().To<DeliverClubEntityCommand>();
            commandBinder.Bind<ClubUserEventHistoryAggregateRequestSignal>().To<DeliverClubUserEventHistoryAggregateCommand>();
            commandBinder.Bind<ConfigTransferRequestSignal>().To<DeliverConfifTransferCommand>();
            commandBinder.Bind<FormationEntityRequestSignal>().To<DeliverFormationEntityCommand>();
            commandBinder.Bind<FormationPresetAggregateRequestSignal>().To<DeliverFormationPresetAggregateCommand>();
            commandBinder.Bind<LeagueAggregateRequestSignal>().To<DeliverLeagueAggregateCommand>();
            commandBinder.Bind<LeagueEntityRequestSignal>().To<DeliverLeagueEntityCommand>();
            commandBinder.Bind<LivetableAggregateRequestSignal>().To<DeliverLivetableAggregateCommand>();
            commandBinder.Bind<LivetickerRequestSignal>().To<DeliverLivetickerCommand>();
            commandBinder.Bind<LivetickerMatchRequestSignal>().To<DeliverLivetickerMatchCommand>();
            commandBinder.Bind<MatchEntityRequestSignal>().To<DeliverMatchEntityCommand>();
            commandBinder.Bind<MatchReportAggregateRequestSignal>().To<DeliverMatchReportAggregateCommand>();
            commandBinder.Bind<MatchesAggregateRequestSignal>().To<DeliverMatchesAggregateCommand>();
            commandBinder.Bind<MatchesUpcomingRequestSignal>().To<DeliverMatchesUpcomingCommand>();
            // This signal lacks the "RequestSignal" suffix most others carry, so a search by that
            // suffix will not find this binding.
            commandBinder.Bind<GetOneOnOneEntitySignal>().To<DeliverOneOnOneEntityCommand>();
            commandBinder.Bind<PlayerEntityRequestSignal>().To<DeliverPlayerEntityCommand>();
            commandBinder.Bind<PremiumOffersRequestSignal>().To<DeliverPremiumOffersCommand>();
            commandBinder.Bind<SearchRequestSignal>().To<DeliverSearchAggregateCommand>();
            commandBinder.Bind<ShopOffersRequestSignal>().To<DeliverShopOffersCommand>();
            commandBinder.Bind<StarsOffersRequestSignal>().To<DeliverStarsOffersCommand>();
            commandBinder.Bind<StatsClubRequestSignal>().To<DeliverStatsClubCommand>();
            commandBinder.Bind<StatsPlayerAggregateRequestSignal>().To<DeliverStatsPlayerAggregateCommand>();
            commandBinder.Bind<StatsPlayerEntityRequestSignal>().To<DeliverStatsPlayerEntityCommand>();
            commandBinder.Bind<TeamAggregateRequestSignal>().To<DeliverTeamAggregateCommand>();
            commandBinder.Bind<TransferHistoryAggregateRequestSignal>().To<DeliverTransferHistoryAggregateCommand>();
            commandBinder.Bind<TransferPlayerEntityRequestSignal>().To<DeliverTransferPlayerEntityCommand>();
            commandBinder.Bind<TransferWatchlistRequestSignal>().To<DeliverTransferWatchlistCommand>();
            commandBinder.Bind<TransfermarketAggregateRequestSignal>().To<DeliverTransfermarketAggregateCommand>();
            commandBinder.Bind<UpgradeOffersRequestSignal>().To<DeliverUpgradeOffersCommand>();
            commandBinder.Bind<ConnectionErrorSignal>().To<HandleConnectionErrorCommand>();
            commandBinder.Bind<NotificationResponseSignal>().To<HandleNotificationCommand>();
            commandBinder.Bind<ServiceErrorSignal>().To<HandleServiceErrorCommand>();
            commandBinder.Bind<VersionMismatchSignal>().To<HandleVersionMismatchCommand>();
            // The signal and command names differ in wording here (Request versus Response); the
            // binding goes by type, not by name.
            commandBinder.Bind<ProcessOneOnOneRequestSignal>().To<ProcessOneOnOneResponseCommand>();
            commandBinder.Bind<RegisterForPushNotificationsSignal>().To<RegisterForPushNotificationsCommand>();
            commandBinder.Bind<SellPlayerRequestSignal>().To<SellPlayerCommand>();
            commandBinder.Bind<SetPushNotificationSettingRequestSignal>().To<SetAccountSettingPushNotificationCommand>();
            commandBinder.Bind<SetFormationRequestSignal>().To<SetFormationCommand>();
            commandBinder.Bind<SetHalftimeCardRequestSignal>().To<SetHalftimeCardCommand>();
            commandBinder.Bind<SetOneOnOneMatchmakingSignal>().To<SetOneOnOneMatchmakingCommand>();
            commandBinder.Bind<SetPlayerCardRequestSignal>().To<SetPlayerCardCommand>();
            commandBinder.Bind<SetPlayerContractRequestSignal>().To<SetPlayerContractCommand>();
            commandBinder.Bind<SetPlayerNicknameRequestSignal>().To<SetPlayerNicknameCommand>();
            commandBinder.Bind<SetPlayerTrainingTypeRequestSignal>().To<SetPlayerTrainingTypeCommand>();
            commandBinder.Bind<SetPlayerTrikotNumberRequestSignal>().To<SetPlayerTrikotNumberCommand>();
            commandBinder.Bind<SetUserEventViewedRequestSignal>().To<SetUserEventViewedCommand>();
            commandBinder.Bind<StartOneOnOneCupSignal>().To<StartOneOnOneCupCommand>();
            commandBinder.Bind<StopMaintenanceSignal>().To<StopMaintenanceCommand>();
            commandBinder.Bind<TrackViewChangeSignal>().To<TrackViewChangeCommand>();
            commandBinder.Bind<TransferPlayerBidRequestSignal>().To<TransferPlayerBidCommand>();
            commandBinder.Bind<TransferPlayerObserveRequestSignal>().To<TransferPlayerObserveCommand>();
            commandBinder.Bind<TriggerMaintenanceSignal>().To<TriggerMaintenanceCommand>();
            // Any command class missing from both this list and FiredBy is never run by a signal.
            commandBinder.Bind<UnregisterFromPushNotificationsSignal>().To<UnregisterFromPushNotificationsCommand>();
            // BookPremiumProductCommand and DeliverPremiumOffersAndProductsCommand, the store-bought
            // variants of the premium shop, stay unbound: the premium shop pays with stars.
        }

        /// <summary>
        /// Mapping is complete by the time Launch runs, so the command bindings on StartSignal are
        /// already in place.
        /// </summary>
        public override void Launch()
        {
            // GetInstance returns the singleton that the signal loop bound, the same instance
            // other injections receive, provided StartSignal passes IsGameSignal.
            injectionBinder.GetInstance<StartSignal>().Dispatch();
        }

        /// <summary>
        /// The game's own signal classes (not the library's generic ones).
        /// </summary>
        private static bool IsGameSignal(Type type)
        {
            // Open generics such as Signal<int, int> as a definition, abstract bases, and library
            // signals outside "ELVABEX." are excluded. Each of these would fail as a bindable
            // singleton or does not belong to the game. The null check comes first because a type
            // in the global namespace has no Namespace. A signal placed directly in namespace
            // ELVABEX fails the test, since "ELVABEX" does not start with "ELVABEX.".
            return typeof(BaseSignal).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition
                && type.Namespace != null && type.Namespace.StartsWith("ELVABEX.");
        }
    }
}
