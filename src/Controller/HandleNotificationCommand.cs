/*
 * Applies a batch of server notification entities. For each entity in the injected Entities, its
 * Type string selects a case that wraps it in its model class, updates DataStorage or an aggregate
 * held there, and dispatches the matching signal. Cases that set passEntity leave storage to the
 * shared step after the switch. Types with no case are ignored. NotificationsHandledSignal fires
 * once after the whole batch, whether or not any entity matched.
 */
using FluorineFx;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class HandleNotificationCommand : Command
    {
        [Inject]
        public AccountEntityChangedSignal AccountEntityChangedSignal { get; set; }

        [Inject]
        public CacheControlSignal CacheControlSignal { get; set; }
        
        [Inject]
        public CardStacksAggregateChangedSignal CardStacksAggregateChangedSignal { get; set; }

        [Inject]
        public ClubEntityChangedSignal ClubEntityChangedSignal { get; set; }

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

        [Inject]
        public ClubUserEventListChangedSignal ClubUserEventListChangedSignal { get; set; }

        [Inject]
        public ConfigClubChangedSignal ConfigClubChangedSignal { get; set; }

        [Inject]
        public ConfigGameChangedSignal ConfigGameChangedSignal { get; set; }

        [Inject]
        public ConfigGeneralChangedSignal ConfigGeneralChangedSignal { get; set; }

        [Inject]
        public ConfigPlayerChangedSignal ConfigPlayerChangedSignal { get; set; }

        [Inject]
        public ConfigTransferChangedSignal ConfigTransferChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ELVABEX.MVCS.Model.Entities Entities { get; set; }

        [Inject]
        public LeagueEntityChangedSignal LeagueEntityChangedSignal { get; set; }

        [Inject]
        public MatchEntityChangedSignal MatchEntityChangedSignal { get; set; }
        
        [Inject]
        public NotificationsHandledSignal NotificationsHandledSignal { get; set; }

        [Inject]
        public PlayerEntityChangedSignal PlayerEntityChangedSignal { get; set; }

        [Inject]
        public ServiceCache ServiceCache { get; set; }

        [Inject]
        public ShopOfferChangedSignal ShopOfferChangedSignal { get; set; }

        [Inject]
        public ShopOfferStatesChangedSignal ShopOfferStatesChangedSignal { get; set; }
        
        [Inject]
        public StatsClubResponseSignal StatsClubResponseSignal { get; set; }

        [Inject]
        public StatsPlayerEntityChangedSignal StatsPlayerEntityChangedSignal { get; set; }

        [Inject]
        public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }

        [Inject]
        public TransferHistoryAggregateChangedSignal TransferHistoryAggregateChangedSignal { get; set; }

        [Inject]
        public TransferPlayerEntityChangedSignal TransferPlayerEntityChangedSignal { get; set; }

        [Inject]
        public TransferHistoryEntityChangedSignal TransferHistoryEntityChangedSignal { get; set; }

        [Inject]
        public TickController TickController { get; set; }

        [Inject]
        public UnitedOneOnOneSignal UnitedOneOnOneSignal { get; set; }

        public override void Execute()
        {
            // Entities are processed in the given order, so a later entity of the same type
            // updates storage after an earlier one.
            foreach (ELVABEX.MVCS.Model.Entity entity in Entities)
            {
                // Set only by cases that rely on the shared AddOrUpdate after the switch; it stays
                // null for cases that store their own data or store nothing.
                ELVABEX.MVCS.Model.Entity passEntity = null;
                switch (entity.Type)
                {
                    case AccountEntity.TypeName:
                        AccountEntity accountEntity = new AccountEntity(entity);
                        DataStorage.AddOrUpdate(accountEntity);
                        AccountEntityChangedSignal.Dispatch(new AccountEntityVo(accountEntity));
                        break;
                    case CacheControlEntity.TypeName:
                        CacheControlEntity cacheControlEntity = new CacheControlEntity(entity);
                        // A call of "all" empties the whole service cache and dispatches no
                        // CacheControlSignal. Any other value removes just that call for its
                        // context and then notifies listeners.
                        if (cacheControlEntity.Call == "all")
                            ServiceCache.Clear();
                        else
                        {
                            HandleCacheControls(cacheControlEntity);
                            CacheControlSignal.Dispatch(cacheControlEntity);
                        }
                        break;
                    case CardStackEntity.TypeName:
                        // Card stacks accumulate in one aggregate, created with a null argument on
                        // first use, and each notification adds or updates one stack inside it
                        // rather than replacing the aggregate.
                        CardStacksAggregate cardStacksEntity = DataStorage.Get<CardStacksAggregate>();
                        if (cardStacksEntity == null)
                        {
                            cardStacksEntity = new CardStacksAggregate(null);
                            DataStorage.Add(cardStacksEntity);
                        }
                        cardStacksEntity.AddOrUpdate(new CardStackEntity(entity));
                        CardStacksAggregateChangedSignal.Dispatch(cardStacksEntity);
                        break;
                    case ClubEntity.TypeName:
                        ClubEntity clubEntity = new ClubEntity(entity);

                        DataStorage.AddOrUpdate(clubEntity);
                        ClubEntityChangedSignal.Dispatch(new ClubEntityVo(clubEntity));
                        break;
                    case ClubResourcesEntity.TypeName:
                        ClubResourcesEntity clubResourcesEntity = new ClubResourcesEntity(entity);
                        DataStorage.AddOrUpdate(clubResourcesEntity);
                        ClubResourcesChangedSignal.Dispatch(clubResourcesEntity);
                        break;
                    case UnitedOneOnOneEntity.TypeName:
                        // Stored and then dispatched as the entity itself rather than wrapped in a
                        // Vo.
                        UnitedOneOnOneEntity unitedEntity = new UnitedOneOnOneEntity(entity);
                        DataStorage.AddOrUpdate(unitedEntity);
                        UnitedOneOnOneSignal.Dispatch(unitedEntity);
                        break;
                    case ClubUserEventAggregate.TypeName:
                        // The event list is rebuilt from scratch each time: a new aggregate is
                        // keyed by the stored club's id, or an existing one is cleared, and then
                        // every item under KEY_ITEMS is added. Creating the aggregate needs a
                        // ClubEntity in storage.
                        ClubUserEventAggregate eventAggregate = DataStorage.Get<ClubUserEventAggregate>();
                        if(eventAggregate == null)
                        {
                            eventAggregate = new ClubUserEventAggregate(DataStorage.Get<ClubEntity>().Id);
                            DataStorage.Add(eventAggregate);
                        }
                        else
                        {
                            eventAggregate.Clear();
                        }

                        // The items arrive as an object array of FluorineFx ASObject values, and
                        // each one becomes a "club_user_event" entity.
                        object[] events = (object[])entity[ClubUserEventAggregate.KEY_ITEMS];
                        foreach (object evt in events)
                        {
                            eventAggregate.AddOrUpdateUserEvent(new ClubUserEventEntity("club_user_event", (ASObject)evt));
                        }
                        ClubUserEventListChangedSignal.Dispatch();
                        break;
                    case GlobalOfferEntity.TypeName:
                        // Global offers are only signalled and are never put into DataStorage.
                        ShopOfferChangedSignal.Dispatch(new GlobalOfferEntity(entity));
                        break;
                    case LeagueEntity.TYPE:
                        LeagueEntity leagueEntity = new LeagueEntity(entity);
                        DataStorage.AddOrUpdate(leagueEntity);
                        LeagueEntityChangedSignal.Dispatch(new LeagueEntityVo(leagueEntity.ClubId, leagueEntity));
                        break;
                    case MatchEntity.TypeName:
                        MatchEntity matchEntity = new MatchEntity(entity);
                        DataStorage.AddOrUpdate(matchEntity);
                        MatchEntityChangedSignal.Dispatch(new MatchEntityChangedVo(matchEntity));
                        break;
                    case PlayerEntity.TYPE:
                        // Single-player updates go into the stored TeamAggregate, which is created
                        // for the stored club's id when missing.
                        TeamAggregate teamEntity = DataStorage.Get<TeamAggregate>();
                        if(teamEntity == null)
                        {
                            teamEntity = new TeamAggregate(DataStorage.Get<ClubEntity>().Id);
                            DataStorage.Add(teamEntity);
                        }

                        PlayerEntity playerEntity = new PlayerEntity(entity);
                        // A row id of 0 in the player's club id removes the player from the team
                        // without a PlayerEntityChangedSignal. Otherwise the player is announced
                        // first and then added or updated. The team signal fires in both cases.
                        if (Entity.ExtractRowId(playerEntity.ClubId) == 0)
						{
							teamEntity.RemovePlayer(playerEntity);
						}
						else
						{
							PlayerEntityChangedSignal.Dispatch(new PlayerEntityVo(playerEntity));
                            teamEntity.AddOrUpdatePlayer(playerEntity);
							}
						
						TeamAggregateChangedSignal.Dispatch(new TeamAggregateVo(teamEntity));

                        break;
                    case StatsPlayerEntity.TypeName:
                        // Stats are signalled here and stored by the shared step after the switch.
                        passEntity = new StatsPlayerEntity(entity);
                        StatsPlayerEntityChangedSignal.Dispatch(new StatsPlayerEntityChangedVo((StatsPlayerEntity)passEntity));
                        break;
                    case TeamAggregate.TypeName:
                        // A full roster replaces the stored team: it is cleared, refilled from the
                        // ASObject array under KEY_PLAYER, then signalled once. This case expects
                        // the aggregate to be in storage already.
                        TeamAggregate team = DataStorage.Get<TeamAggregate>();
                        team.Clear();

                        object[] players = (object[])entity[TeamAggregate.KEY_PLAYER];
                        foreach (object playerObj in players)
                        {
                            team.AddOrUpdatePlayer(new PlayerEntity((ASObject)playerObj));
                        }

                        TeamAggregateChangedSignal.Dispatch(new TeamAggregateVo(team));

                        break;
                    case ConfigClubEntity.TypeName:
                        passEntity = new ConfigClubEntity(entity);
                        ConfigClubChangedSignal.Dispatch((ConfigClubEntity)passEntity);
                        break;
                    case ConfigGameEntity.TypeName:
                        passEntity = new ConfigGameEntity(entity);
                        ConfigGameChangedSignal.Dispatch((ConfigGameEntity)passEntity);
                        break;
                    case ConfigGeneralEntity.TypeName:
                        passEntity = new ConfigGeneralEntity(entity);
                        ConfigGeneralChangedSignal.Dispatch(new ConfigGeneralChangedVo((ConfigGeneralEntity)passEntity));
                        break;
                    case ConfigMatchEntity.TypeName:
                        // Match config is only stored, through the shared step, with no signal.
                        passEntity = new ConfigMatchEntity(entity);
                        break;
                    case ConfigPlayerEntity.TypeName:
                        passEntity = new ConfigPlayerEntity(entity);
                        ConfigPlayerChangedSignal.Dispatch(new ConfigPlayerChangedVo((ConfigPlayerEntity)passEntity));
                        break;
                    case ConfigTransferEntity.TypeName:
                        passEntity = new ConfigTransferEntity(entity);
                        ConfigTransferChangedSignal.Dispatch(new ConfigTransferEntityVo((ConfigTransferEntity)passEntity));
                        break;
                    case TransferPlayerEntity.TypeName:
                        passEntity = new TransferPlayerEntity(entity);
                        TransferPlayerEntityChangedSignal.Dispatch(new TransferPlayerEntityChangedVo((TransferPlayerEntity)passEntity, false));
                        break;
                    case TransferHistoryEntity.TypeName:
                        passEntity = new TransferHistoryEntity(entity);
                        TransferHistoryEntityChangedSignal.Dispatch(new TransferHistoryEntityChangedVo((TransferHistoryEntity)passEntity));
                        break;
                    case TransferHistoryAggregate.TypeName:
                        // Same full-replacement pattern as the roster, refilled from the array
                        // under KEY_TRANSFER_HISTRORY and then signalled once.
                        TransferHistoryAggregate transferHistory = DataStorage.Get<TransferHistoryAggregate>();
                        transferHistory.Clear();

                        object[] historyRows = (object[])entity[TransferHistoryAggregate.KEY_TRANSFER_HISTRORY];
                        foreach (object historyObj in historyRows)
                        {
                            transferHistory.AddOrUpdateHistoryPlayer(new TransferHistoryEntity((ASObject)historyObj));
                        }
                        TransferHistoryAggregateChangedSignal.Dispatch(new TransferHistoryAggregateChangedVo(transferHistory));
                        break;
                    case ShopOfferStatesEntity.TypeName:
                        passEntity = new ShopOfferStatesEntity(entity);
                        DataStorage.AddOrUpdate(passEntity);
                        ShopOfferStatesChangedSignal.Dispatch((ShopOfferStatesEntity)passEntity);
                        break;
                    case TickIntervalEntity.TypeName:
                        TickIntervalEntity tickIntervalEntity = new TickIntervalEntity(entity);
                        // Only the tick controller's interval changes; nothing is stored or
                        // signalled.
                        TickController.TickIntervalInSeconds = tickIntervalEntity.TickInterval;
                        break;
                }
                // Shared storage step for every case that set passEntity.
                if (passEntity != null)
                    DataStorage.AddOrUpdate(passEntity);
            }

            // Fired once per batch, even when the batch was empty.
            NotificationsHandledSignal.Dispatch();
        }

        /// <summary>
        /// Removes one cached call for one context; a notification missing either the call or the
        /// context leaves the cache untouched.
        /// </summary>
        private void HandleCacheControls(CacheControlEntity cacheControl)
        {
            if(!string.IsNullOrEmpty(cacheControl.Call) && !string.IsNullOrEmpty(cacheControl.Context))
                ServiceCache.RemoveCall(cacheControl.Call, cacheControl.Context);
        }
    }
}
