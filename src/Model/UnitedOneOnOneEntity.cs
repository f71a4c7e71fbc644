/*
 * Reads one-on-one match data for the entity type v_united1on1 through the base Entity's indexer
 * and helpers. Each property reads afresh on every access: it takes one nested object (running
 * match, running matchmaking, last match, their cup variants, or the running chain), casts it to a
 * dictionary with as, and converts one field. A missing or non-dictionary object maps to a
 * sentinel: -1 for nested ids, times and chain counters, 0 for stamps, NotSet for status, false
 * for flags, null for arrays. Flag getters fall back from running match to running matchmaking to
 * last match, and status getters only to matchmaking. Nothing is cached or written here.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#endregion

namespace ELVABEX.MVCS.Model
{
    public class UnitedOneOnOneEntity : Entity
    {
        /// <summary>
        /// Type key of this entity; the constructor passes the same literal to the base Entity, so
        /// both must stay equal if either changes.
        /// </summary>
        public const string TypeName = "v_united1on1";

        /// <summary>
        /// Constructor.
        /// </summary>
        public UnitedOneOnOneEntity (IDictionary<string, object> dict) 
            : base("v_united1on1", dict)
        {
            // Runs after the base constructor has built the entity from dict, so Id is available;
            // an empty Id fails the check, which is given a ModelInvalidKeyException.
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// Kickoff time of the running cup match: running_united_1on1_cup, then its v_match, then
        /// gmt_time; -1 when either object is absent or gmt_time is null.
        /// </summary>
        public int CupMatchGmtTime 
        {
            get {
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;

                if (oneOnOne == null) 
                { 
                    return -1;
                }

                // The dictionary indexer throws KeyNotFoundException for a key that is not
                // present, so the -1 fallbacks here only cover keys present with a null or
                // non-dictionary value.
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;

                if (vMatch == null) 
                { 
                    return -1;
                }

                object gmtTime = vMatch["gmt_time"];

                if (gmtTime == null)
                { 
                    return -1;
                }
                // Convert.ToInt32 accepts a boxed number or a numeric string, so 3600 and "3600"
                // both give 3600; a non-numeric string throws FormatException.
                return Convert.ToInt32(vMatch["gmt_time"]);
            }
        }

        /// <summary>
        /// Status of the running cup match, falling back to the running cup matchmaking only when
        /// no cup match object exists; NotSet when neither exists or the string is unknown.
        /// </summary>
        public OneOnOneStatus CupStatus
        {
            get {
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;

                if (oneOnOne == null)
                {
                    // Try to query matchmaking cup
                    oneOnOne = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;

                    if (oneOnOne == null)
                    {
                        return OneOnOneStatus.NotSet;
                    }
                }

                // Convert.ToString turns a null status into an empty string, which matches none of
                // the four names below and leaves NotSet.
                string status = Convert.ToString(oneOnOne["status"]);
                var result = OneOnOneStatus.NotSet;
                // Exact, case-sensitive comparisons: "Played" or "played " stay NotSet. The checks
                // are separate ifs, but a given string can match at most one.
                if (status == "created") result = OneOnOneStatus.Created;
                if (status == "pending") result = OneOnOneStatus.Pending;
                if (status == "started") result = OneOnOneStatus.Started;
                if (status == "played") result = OneOnOneStatus.Played;
                return result;
            }
        }

        /// <summary>
        /// Handicap indicating whether the current running united1on1 match played with a handicap
        /// Or whether the last match played with a handicap if no match is active currently
        /// </summary>
        public bool Handicap
        {
            get
            {
                // Lookup order is running match, then running matchmaking, then last match; the
                // first dictionary found wins, and later ones are not read even if they differ.
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;

                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;

                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 instead
                        oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                    }

                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }

                // Only the value 1 counts: 1 or "1" give true, while 0, 2, or a null value
                // (converted to 0) give false.
                return Convert.ToInt32(oneOnOne["handicap"]) == 1;
            }
        }

        /// <summary>
        /// Indicates whether the current running united1on1 cup match played with a handicap
        /// Or whether the last match played with a handicap if no match is active currently.
        /// </summary>
        public bool HandicapCup
        {
            get
            {
                // Same three-step lookup as Handicap, over the cup keys: running cup, running cup
                // matchmaking, then last cup.
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;

                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 cup instead
                        oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                    }
                    
                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }
                
                return Convert.ToInt32(oneOnOne["handicap"]) == 1;
            }
        }

        /// <summary>
        /// True when a running_united_1on1_matchmaking object was present.
        /// </summary>
        public bool HasRunningMatchmaking
        {
            get 
            {
                // Tests only for null, so any present value, even a non-dictionary one that the
                // other getters treat as absent, counts as running matchmaking.
                return !(this["running_united_1on1_matchmaking"] == null);
            }
        }

        public bool HasRunningMatchmakingCup
        {
            get 
            {
                // Cup counterpart of HasRunningMatchmaking, with the same null-only test.
                return !(this["running_united_1on1_matchmaking_cup"] == null);
            }
        }

        public bool IsAvailable
        {
            // Reads the top-level is_available key through the base MapToBool helper, passing
            // false as its fallback.
            get { return MapToBool("is_available", false); }
        }

        /// <summary>
        /// Kickoff time of the last cup match, with the same two-level lookup and -1 fallbacks as
        /// CupMatchGmtTime, starting from last_united_1on1_cup.
        /// </summary>
        public int LastCupMatchGmtTime 
        {
            get {
                var oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null) 
                { 
                    return -1;
                }
                
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;
                
                if (vMatch == null) 
                { 
                    return -1;
                }
                
                object gmtTime = vMatch["gmt_time"];
                
                if (gmtTime == null)
                { 
                    return -1;
                }
                return Convert.ToInt32(vMatch["gmt_time"]);
            }
        }

        /// <summary>
        /// Match id of the last cup match, or -1 when the last cup object or its v_match is absent.
        /// </summary>
        public int LastCupMatchId 
        {
            get {
                var oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null) 
                {
                    return -1;
                }
                
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;
                
                if (vMatch == null)
                {
                    return -1;
                }

                // No null check on match_id here, unlike the time getters: a null match_id
                // converts to 0, not -1, so 0 and -1 mark different missing cases.
                return Convert.ToInt32(vMatch["match_id"]);
            }
        }

        /// <summary>
        /// Same string mapping as CupStatus but with no matchmaking fallback: a missing last cup
        /// object gives NotSet straight away.
        /// </summary>
        public OneOnOneStatus LastCupStatus
        {
            get {
                var oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    return OneOnOneStatus.NotSet;
                }
                
                string status = Convert.ToString(oneOnOne["status"]);
                var result = OneOnOneStatus.NotSet;
                if (status == "created") result = OneOnOneStatus.Created;
                if (status == "pending") result = OneOnOneStatus.Pending;
                if (status == "started") result = OneOnOneStatus.Started;
                if (status == "played") result = OneOnOneStatus.Played;
                return result;
            }
        }

        /// <summary>
        /// Kickoff time of the last non-cup match from last_united_1on1, -1 at any missing level or
        /// for a null gmt_time.
        /// </summary>
        public int LastMatchGmtTime 
        {
            get {
                var oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null) 
                { 
                    return -1;
                }
                
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;
                
                if (vMatch == null) 
                { 
                    return -1;
                }
                
                object gmtTime = vMatch["gmt_time"];
                
                if (gmtTime == null)
                { 
                    return -1;
                }
                return Convert.ToInt32(vMatch["gmt_time"]);
            }
        }

        /// <summary>
        /// Match id of the last non-cup match; -1 when last_united_1on1 or its v_match is absent, 0
        /// when match_id itself is null.
        /// </summary>
        public int LastMatchId 
        {
            get {
                var oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null) 
                {
                    return -1;
                }
                
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;
                
                if (vMatch == null)
                {
                    return -1;
                }

                return Convert.ToInt32(vMatch["match_id"]);
            }
        }

        /// <summary>
        /// Status of the last non-cup match, mapped from the same four strings; NotSet when
        /// last_united_1on1 is absent or the string is unknown.
        /// </summary>
        public OneOnOneStatus LastStatus
        {
            get {
                var oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    return OneOnOneStatus.NotSet;
                }
                
                string status = Convert.ToString(oneOnOne["status"]);
                var result = OneOnOneStatus.NotSet;
                if (status == "created") result = OneOnOneStatus.Created;
                if (status == "pending") result = OneOnOneStatus.Pending;
                if (status == "started") result = OneOnOneStatus.Started;
                if (status == "played") result = OneOnOneStatus.Played;
                return result;
            }
        }

        /// <summary>
        /// Kickoff time of the running non-cup match; unlike Status it never looks at matchmaking,
        /// so it stays -1 while only matchmaking is running.
        /// </summary>
        public int MatchGmtTime 
        {
            get {
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;

                if (oneOnOne == null) 
                { 
                    return -1;
                }

                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;

                if (vMatch == null) 
                { 
                    return -1;
                }

                object gmtTime = vMatch["gmt_time"];

                if (gmtTime == null)
                { 
                    return -1;
                }
                return Convert.ToInt32(vMatch["gmt_time"]);
            }
        }

        /// <summary>
        /// Current value of the running chain, -1 when no chain object exists; a null current
        /// converts to 0.
        /// </summary>
        public int OneOnOneCupCurrent
        {
            get {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;

                if (chain == null)
                {
                    return -1;
                }

                return Convert.ToInt32(chain["current"]);
            }
        }

        /// <summary>
        /// Rounds value of the running chain, with the same -1 for a missing chain and 0 for a null
        /// field as OneOnOneCupCurrent.
        /// </summary>
        public int OneOnOneCupRounds
        {
            get {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;

                if (chain == null)
                {
                    return -1;
                }

                return Convert.ToInt32(chain["rounds"]);
            }
        }
        
        /// <summary>
        /// Raw chain status string, not mapped to OneOnOneStatus; empty both when no chain exists
        /// and when status is null, since Convert.ToString gives empty for null.
        /// </summary>
        public string OneOnOneCupStatus
        {
            get {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;
                
                if (chain == null)
                {
                    return String.Empty;
                }
                
                return Convert.ToString(chain["status"]);
            }
        }

        /// <summary>
        /// Overtime indicating whether the current running united1on1 match played with overtime
        /// Or whether the last match played with overtime if no match is active currently
        /// </summary>
        public bool Overtime
        {
            get
            {
                // Same lookup order as Handicap; only with_overtime equal to 1 gives true, and
                // false when all three objects are absent.
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 instead
                        oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                    }
                    
                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }
                
                return Convert.ToInt32(oneOnOne["with_overtime"]) == 1;
            }
        }

        /// <summary>
        /// Indicates whether the current running united1on1 cup match played with a overtime
        /// Or whether the last match played with a overtime if no match is active currently.
        /// </summary>
        public bool OvertimeCup
        {
            get
            {
                // Cup lookup order as in HandicapCup, reading with_overtime, where only 1 gives
                // true.
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 cup instead
                        oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                    }
                    
                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }
                
                return Convert.ToInt32(oneOnOne["with_overtime"]) == 1;
            }
        }

        /// <summary>
        /// One MatchEntity per entry of the chain's v_connected_1on1 list, in list order; null when
        /// the chain or list is absent, and a new array on each access.
        /// </summary>
        public MatchEntity[] PastCupMatches
        {
            get 
            {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;

                if (chain == null)
                {
                    return null;
                }

                // The list must arrive as an object array; any other collection type fails the as
                // cast, and the property returns null.
                var connected = chain["v_connected_1on1"] as object[];

                if (connected == null)
                {
                    return null;
                }

                // The array is sized to the list up front and count fills it index by index: three
                // entries land at 0, 1 and 2, and an empty list gives an empty array, not null.
                var matchList = new MatchEntity[connected.Length];
                int count = 0;
                // The typed foreach casts each element to ASObject, so any other element type
                // throws InvalidCastException.
                foreach (FluorineFx.ASObject obj in connected)
                {
                    // Each entry's v_match dictionary goes to MatchEntity; the same entry's option
                    // flags are read separately by PastCupOptions.
                    var matchEntity = new MatchEntity(obj["v_match"] as Dictionary<string, object>);
                    matchList[count] = matchEntity;
                    count++;
                }
                return matchList;
            }
        }
        
        /// <summary>
        /// Option flags for the same v_connected_1on1 list, read in the same order, so options[i]
        /// and PastCupMatches[i] come from the same entry.
        /// </summary>
        public OneOneOneOptionsVO[] PastCupOptions
        {
            get {    
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;
                
                if (chain == null)
                {
                    return null;
                }
                
                var connected = chain["v_connected_1on1"] as object[];
                
                if (connected == null)
                {
                    return null;
                }
                
                var optionsList = new OneOneOneOptionsVO[connected.Length];
                int count = 0;
                foreach (FluorineFx.ASObject obj in connected)
                {
                    OneOneOneOptionsVO options = new OneOneOneOptionsVO();
                    // Convert.ToBoolean treats any non-zero number as true, so a handicap of 2 is
                    // true here while Handicap, comparing to 1, gives false; null gives false, and
                    // a string other than True or False throws.
                    options.Handicap = Convert.ToBoolean(obj["handicap"]);
                    options.Overtime = Convert.ToBoolean(obj["with_overtime"]);
                    options.Penalty = Convert.ToBoolean(obj["with_penalty"]);
                    optionsList[count] = options;
                    count++;
                }
                return optionsList;
            }
        }

        /// <summary>
        /// Penalty indicating whether the current running united1on1 match played with a penalty
        /// Or whether the last match played with a penalty if no match is active currently
        /// </summary>
        public bool Penalty
        {
            get
            {
                // Same lookup order as Handicap, reading with_penalty, where only 1 gives true.
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 instead
                        oneOnOne = this["last_united_1on1"] as Dictionary<string, object>;
                    }
                    
                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }
                
                return Convert.ToInt32(oneOnOne["with_penalty"]) == 1;
            }
        }

        /// <summary>
        /// Indicates whether the current running united1on1 cup match played with a penalty
        /// Or whether the last match played with a penalty if no match is active currently.
        /// </summary>
        public bool PenaltyCup
        {
            get
            {
                // Cup lookup order as in HandicapCup, reading with_penalty, where only 1 gives
                // true.
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    // Do not set NotSet because that wouldn't be false
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        // Query last united_1on1 cup instead
                        oneOnOne = this["last_united_1on1_cup"] as Dictionary<string, object>;
                    }
                    
                    if (oneOnOne == null)
                    {
                        // All queries failed
                        return false;
                    }
                }
                
                return Convert.ToInt32(oneOnOne["with_penalty"]) == 1;
            }
        }

        /// <summary>
        /// Match id of the running cup match; there is no matchmaking fallback, so it stays -1
        /// while only cup matchmaking is running.
        /// </summary>
        public int RunningCupMatchId 
        {
            get {
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;
                
                if (oneOnOne == null) 
                {
                    return -1;
                }
                
                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;
                
                if (vMatch == null)
                {
                    return -1;
                }
                
                return Convert.ToInt32(vMatch["match_id"]);
            }
        }

        /// <summary>
        /// Match id of the running non-cup match; -1 when the running object or its v_match is
        /// absent, 0 for a null match_id.
        /// </summary>
        public int RunningMatchId 
        {
            get {
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;

                if (oneOnOne == null) 
                {
                    return -1;
                }

                var vMatch = oneOnOne["v_match"] as Dictionary<string, object>;

                if (vMatch == null)
                {
                    return -1;
                }
                return Convert.ToInt32(vMatch["match_id"]);
            }
        }
        
        /// <summary>
        /// Stamp of the running matchmaking as an unsigned value, 0 when there is none; a negative
        /// stamp makes Convert.ToUInt32 throw OverflowException.
        /// </summary>
        public uint StampMatchmaking
        {
            get 
            {
                var matchmaking = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;
                
                if (matchmaking == null)
                {
                    return 0;
                }
                
                return Convert.ToUInt32(matchmaking["stamp"]);
            }
        }
        
        /// <summary>
        /// Cup counterpart of StampMatchmaking, read from running_united_1on1_matchmaking_cup with
        /// the same 0 fallback.
        /// </summary>
        public uint StampMatchmakingCup
        {
            get 
            {
                var matchmaking = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;
                
                if (matchmaking == null)
                {
                    return 0;
                }
                
                return Convert.ToUInt32(matchmaking["stamp"]);
            }
        }

        /// <summary>
        /// The running match is tried first, then the running matchmaking; NotSet when neither
        /// exists. Unlike the flag getters it never reads last_united_1on1.
        /// </summary>
        public OneOnOneStatus Status
        {
            get {
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;
                
                if (oneOnOne == null)
                {
                    // Try to query matchmaking
                    oneOnOne = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;
                    
                    if (oneOnOne == null)
                    {
                        return OneOnOneStatus.NotSet;
                    }
                }

                string status = Convert.ToString(oneOnOne["status"]);
                var result = OneOnOneStatus.NotSet;
                if (status == "created") result = OneOnOneStatus.Created;
                if (status == "pending") result = OneOnOneStatus.Pending;
                if (status == "started") result = OneOnOneStatus.Started;
                if (status == "played") result = OneOnOneStatus.Played;
                return result;
            }
        }

        /// <summary>
        /// Id of the running chain, -1 when no chain object exists.
        /// </summary>
        public int UnitedOneOnOneChainId
        {
            get {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;

                if (chain == null)
                {
                    return -1;
                }

                return Convert.ToInt32(chain["united_1on1_chain_id"]);
            }
        }

        /// <summary>
        /// Two-element array with stars at index 0 and mp at index 1, from the chain's v_costs;
        /// null when chain or v_costs is absent. Null fields become 0: stars 50 with mp null gives
        /// {50, 0}.
        /// </summary>
        public int[] UnitedOneOnOneChainPrices
        {
            get {
                var chain = this["running_united_1on1_chain"] as Dictionary<string, object>;
                
                if (chain == null)
                {
                    return null;
                }
                
                var costs = chain["v_costs"] as Dictionary<string, object>;
                
                if (costs == null)
                {
                    return null;
                }
                
                return new int[] {System.Convert.ToInt32(costs["stars"]), System.Convert.ToInt32(costs["mp"])};
            }
        }

        /// <summary>
        /// Id of the running cup one-on-one, -1 when no running cup object exists.
        /// </summary>
        public int UnitedOneOnOneCupId
        {
            get {
                var oneOnOne = this["running_united_1on1_cup"] as Dictionary<string, object>;

                if (oneOnOne == null)
                {
                    return -1;
                }
                
                return Convert.ToInt32(oneOnOne["united_1on1_id"]);
            }
        }

        /// <summary>
        /// Id of the running non-cup one-on-one, -1 when no running object exists, 0 for a null id.
        /// </summary>
        public int UnitedOneOnOneId
        {
            get {
                var oneOnOne = this["running_united_1on1"] as Dictionary<string, object>;

                if (oneOnOne == null)
                {
                    return -1;
                }

                return Convert.ToInt32(oneOnOne["united_1on1_id"]);
            }
        }

        /// <summary>
        /// Id of the running cup matchmaking, -1 when none exists.
        /// </summary>
        public int UnitedOneOnOneMatchmakingCupId 
        {
            get {
                var matchmaking = this["running_united_1on1_matchmaking_cup"] as Dictionary<string, object>;

                if (matchmaking == null)
                {
                    return -1;
                }

                return Convert.ToInt32(matchmaking["united_1on1_matchmaking_id"]);
            }
        }

        /// <summary>
        /// Id of the running non-cup matchmaking, -1 when none exists.
        /// </summary>
        public int UnitedOneOnOneMatchmakingId 
        {
            get {
                var matchmaking = this["running_united_1on1_matchmaking"] as Dictionary<string, object>;
                
                if (matchmaking == null)
                {
                    return -1;
                }
                
                return Convert.ToInt32(matchmaking["united_1on1_matchmaking_id"]);
            }
        }

        public int VirtualUnitedOneOnOneId
        {
            // Top-level id read with the base MapToInt helper and fallback 0, unlike the nested
            // ids, whose missing value is -1.
            get { return MapToInt("v_united1on1_id", 0); }
        }
    }
}
