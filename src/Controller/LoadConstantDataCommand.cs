/*
 * Loads three sets of constant game data (cards, formation types and match influences), requesting
 * only those not already in DataStorage, and signals once all three are stored. Execute sends up
 * to three service requests. Each response handler parses its reply, stores an aggregate and calls
 * CheckReady. CheckReady dispatches ConstantDataResponseSignal and ends the exclusive run only
 * when all three aggregates are present. Match influences are requested by the club's row id, so
 * they are only fetched when a ClubEntity is stored.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof (ConstantDataRequestSignal))]
    public class LoadConstantDataCommand : RemoteCommand
    {
        /// <summary>
        /// This one value is both the exclusive-run key and the loading-indicator id.
        /// StartExclusive/EndExclusive and ShowLoading/StopLoading must all receive it for the run
        /// and the indicator to be closed together.
        /// </summary>
        private const string RequestId = "loadConstantData";

        [Inject]
        public ConstantDataResponseSignal ConstantDataResponseSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            // When StartExclusive refuses this id, the command returns before showing loading or
            // sending any request.
            if (!StartExclusive(this, RequestId))
            {
                return;
            }

            ViewController.ShowLoading(RequestId);

            CardsAggregate cardsAggregate = DataStorage.Get<CardsAggregate>();

            if (cardsAggregate == null)
            {
                // Only cards with "active" = 1 are requested. Inactive cards never reach the
                // CardsAggregate.
                Service.GetElements("card", string.Empty, new Dictionary<string, object> {{"active", 1}}, OnCardsResponse);
            }

            FormationTypesAggregate formationTypesAggregte = DataStorage.Get<FormationTypesAggregate>();

            if (formationTypesAggregte == null)
            {
                // No filter dictionary is passed, so formation types are requested without a field
                // filter.
                Service.GetElements("formation_type", string.Empty, null, OnFormationTypesResponse, 0, 0, "career_level", null);
            }

            MatchInfluencesAggregate matchInfluencesAggregate = DataStorage.Get<MatchInfluencesAggregate>();

            if (matchInfluencesAggregate == null)
            {
                // Without a stored ClubEntity no request is sent here. The match influence
                // aggregate then stays missing, and CheckReady keeps returning early.
                ClubEntity clubEntity = DataStorage.Get<ClubEntity>();

                if(clubEntity != null)
                {
                    Service.GetElement("v_match_influence", Entity.ExtractRowId(clubEntity.Id), string.Empty, OnMatchInfluenceResponse);
                }
            }

            // When all three aggregates were already stored, this call completes the run right
            // away. Otherwise it returns early, and a later response handler finishes the run.
            CheckReady();
        }

        public void OnCardsResponse(EntitiesResponseVo vo)
        {
            // Any failed or empty response stops the loading indicator and ends the command without
            // dispatching the response signal.
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok || vo.Entities.Count == 0)
            {
                ViewController.StopLoading(RequestId);
                EndExclusive(this, RequestId);
                return;
            }

            // An empty result has already ended the command above.
            if (vo.Entities.Count > 0)
            {
                var entities = new List<CardEntity>();

                // Entities of any other type in the reply are skipped. If none are "card", the
                // aggregate is stored with an empty array.
                foreach (Entity entity in vo.Entities)
                {
                    if (entity.Type == "card")
                    {
                        entities.Add(new CardEntity(entity));
                    }
                }

                // Add, not AddOrUpdate, is used. This handler only runs after Execute found no
                // CardsAggregate.
                DataStorage.Add(new CardsAggregate(entities.ToArray()));
            }

            CheckReady();
        }

        private void OnFormationTypesResponse(EntitiesResponseVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok || vo.Entities.Count == 0)
            {
                ViewController.StopLoading(RequestId);
                EndExclusive(this, RequestId);
                return;
            }

            if (vo.Entities.Count > 0)
            {
                var entities = new List<FormationTypeEntity>();

                foreach (Entity entity in vo.Entities)
                {
                    if (entity.Type == "formation_type")
                    {
                        entities.Add(new FormationTypeEntity(entity));
                    }
                }

                DataStorage.Add(new FormationTypesAggregate(entities.ToArray()));
            }

            CheckReady();
        }

        private void OnMatchInfluenceResponse(EntitiesResponseVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok || vo.Entities.Count == 0)
            {
                ViewController.StopLoading(RequestId);
                EndExclusive(this, RequestId);
                return;
            }

            if (vo.Entities.Count > 0)
            {
                float[] coachInfl           = null;
                float[] engagementInfl      = null;
                float[] zonalInfl           = null;
                float[] manInfl             = null;

                Dictionary<string, float[]> tacticInfl = new Dictionary<string, float[]>();

                // Only the first entity is read, matched key by key, and unknown keys are ignored.
                // Each numeric list must be an object[] whose items Convert.ToSingle accepts; any
                // other shape throws an InvalidCastException.
                foreach(KeyValuePair<string, object> kvp in vo.Entities[0])
                {
                    if(kvp.Key == "coach")
                    {
                        object[] values = (object[])kvp.Value;
                        int len = values.Length;
                        coachInfl = new float[len];

                        for(int i = 0; i < len; i++)
                        {
                            coachInfl[i] = Convert.ToSingle(values[i]);
                        }
                    }

                    if(kvp.Key == "engagement")
                    {
                        object[] values = (object[])kvp.Value;
                        int len = values.Length;
                        engagementInfl = new float[len];

                        for(int i = 0; i < len; i++)
                        {
                            engagementInfl[i] = Convert.ToSingle(values[i]);
                        }
                    }

                    if(kvp.Key == "marking")
                    {
                        // "marking" is a nested dictionary. The key "man" fills manInfl, and every
                        // other key fills zonalInfl, so with several non-"man" keys the last one
                        // enumerated wins. Example: {man:[1,2], zonal:[3]} gives manInfl {1,2} and
                        // zonalInfl {3}.
                        Dictionary<string, object> marking = (Dictionary<string, object>)kvp.Value;

                        foreach(string markingKey in marking.Keys)
                        {
                            object[] markings = (object[])marking[markingKey];
                            int      markLen  = markings.Length;

                            if(markingKey == "man")
                            {
                                manInfl = new float[markLen];

                                for(int i = 0; i < markLen; i++)
                                {
                                    manInfl[i] = Convert.ToSingle(markings[i]);
                                }
                            }
                            else
                            {
                                zonalInfl = new float[markLen];

                                for(int i = 0; i < markLen; i++)
                                {
                                    zonalInfl[i] = Convert.ToSingle(markings[i]);
                                }
                            }
                        }
                    }

                    if (kvp.Key == "tactic")
                    {
                        Dictionary<string, object> tactics = (Dictionary<string, object>)kvp.Value;

                        foreach(string tacticKey in tactics.Keys)
                        {
                            object[] tacticKeyArray = (object[])tactics[tacticKey];
                            int      tacticsLength  = tacticKeyArray.Length;

                            // Each tactic name gets its own array. For example {"k":[0.5,1]} gives
                            // tacticInfl["k"] = {0.5f, 1f}.
                            tacticInfl[tacticKey] = new float[tacticsLength];

                            for(int i = 0; i < tacticsLength; i++)
                            {
                                tacticInfl[tacticKey][i] = Convert.ToSingle(tacticKeyArray[i]);
                            }
                        }
                    }
                }

                // Any of the four arrays whose key was absent reaches the aggregate as null.
                MatchInfluencesAggregate aggregate = new MatchInfluencesAggregate(coachInfl, engagementInfl, zonalInfl, manInfl, tacticInfl);
                DataStorage.Add(aggregate);
            }

            CheckReady();
        }

        private void CheckReady()
        {
            // Readiness is read from DataStorage, not from which callbacks ran. Aggregates stored
            // by an earlier run therefore count as ready.
            if (DataStorage.Get<CardsAggregate>() == null ||
                DataStorage.Get<FormationTypesAggregate>() == null ||
                DataStorage.Get<MatchInfluencesAggregate>() == null)
            {
                return;
            }
            
            // The indicator is stopped and the signal dispatched before the exclusive run ends.
            ViewController.StopLoading(RequestId);
            ConstantDataResponseSignal.Dispatch();
            EndExclusive(this, RequestId);
        }
    }
}
