/*
 * Exposes one buddy-list row as typed, read-only properties over the key/value dictionary held by
 * the Entity base. Each getter reads its key again on every access. Most use the base MapToString,
 * MapToInt and MapToUInt helpers; the avatar and logo getters read a nested "dataAvatar"
 * dictionary and fall back to fixed defaults. GetStandardAvatar combines the logo getters into a
 * StandardAvatarVo, and FurtherClubs turns the "v_topManager_clubs" array into
 * BuddylistTopmanagerClubEntity objects. Nothing is cached, so every value reflects the dictionary
 * at the moment it is read.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class BuddylistEntity : Entity
    {
        /// <summary>
        /// Type name handed to the base constructor to tag this entity kind.
        /// </summary>
        public const string TypeName = "buddylist";

        /// <summary>
        /// The base constructor takes in the raw dictionary first, and only then is Id tested. An
        /// empty Id gives Postcondition.Check a false condition along with a
        /// ModelInvalidKeyException.
        /// </summary>
        public BuddylistEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public String BuddyType
        {
            get
            {
                return MapToString("buddyType");
            }
        }

        public Int32 AccountId
        {
            get
            {
                // Reads "buddy_account_id", which is separate from the base Id string checked in
                // the constructor.
                return MapToInt("buddy_account_id");
            }
        }

        public String Alias
        {
            get
            {
                return MapToString("buddy_alias");
            }
        }

        public Int32 BuddylistId
        {
            get
            {
                return MapToInt("buddylist_id");
            }
        }


        /// <summary>
        /// Flags like this one are stored as integers and any value above zero counts as true. For
        /// example, 1 or 2 gives true, while 0 or -1 gives false.
        /// </summary>
        public Boolean InvitedByTellAFriend
        {
            get
            {
                Int32 invitedByTellAFriend = MapToInt("invited_by_tell_a_friend");
                return invitedByTellAFriend > 0;
            }
        }

        public String RequestTxt
        {
            get
            {
                return MapToString("request_txt");
            }
        }

        public UInt32 Timestamp
        {
            get
            {
                return MapToUInt("timestamp");
            }
        }

        public String ActivityStatus
        {
            get
            {
                return MapToString("v_activity_status");
            }
        }

        public Boolean IsActive
        {
            get
            {
                Int32 isActive = MapToInt("v_is_active");
                return isActive > 0;
            }
        }

        public Boolean IsTopmanager
        {
            get
            {
                Int32 isTopmanager = MapToInt("v_is_topmanager");
                return isTopmanager > 0;
            }
        }

        public UInt32 LastLogin
        {
            get
            {
                return MapToUInt("v_lastlogin");
            }
        }

        public String Language
        {
            get
            {
                return MapToString("v_mainClub_language");
            }
        }


        public String Lcode
        {
            get
            {
                return MapToString("v_mainClub_lcode");
            }
        }


        public String Nickname
        {
            get
            {
                return MapToString("v_nickname");
            }
        }


        public Int32 NrClubs
        {
            get
            {
                return MapToInt("v_no_of_clubs");
            }
        }


        public Boolean IsOnline
        {
            get
            {
                Int32 isOnline = MapToInt("v_online");
                return isOnline > 0;
            }
        }


        /// <summary>
        /// The main-club identity comes from "buddy_club_db", "buddy_club_id" and "buddy_clubname".
        /// Level, league and strength come from "v_"-prefixed keys.
        /// </summary>
        public String MainClubDb
        {
            get
            {
                return MapToString("buddy_club_db");
            }
        }


        public Int32 MainClubId
        {
            get
            {
                return MapToInt("buddy_club_id");
            }
        }


        public String MainClubName
        {
            get
            {
                return MapToString("buddy_clubname");
            }
        }


        public Int32 MainClubLvl
        {
            get
            {
                return MapToInt("v_club_lvl");
            }
        }


        public Int32 MainClubDivision
        {
            get
            {
                return MapToInt("v_league_division");
            }
        }


        public Int32 MainClubLayer
        {
            get
            {
                return MapToInt("v_league_layer");
            }
        }


        public Int32 MainClubLeaguePosition
        {
            get
            {
                return MapToInt("v_league_pos");
            }
        }


        public Int32 MainClubStrength11
        {
            get
            {
                return MapToInt("v_strength11");
            }
        }


        /// <summary>
        /// Each avatar getter looks up "dataAvatar" again on every call. If that value is not a
        /// Dictionary&lt;string, object&gt;, the `as` cast yields null and the getter returns its
        /// default: null here, 0 for the integer getters and false for LogoActive.
        /// </summary>
        public String Avatar
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return null;
                }
                if (dataAvatarDict.ContainsKey("avatar"))
                {
                    // Convert.ToString turns a stored number or other object into text. A stored
                    // null becomes an empty string, not null.
                    return Convert.ToString(dataAvatarDict["avatar"]);
                }
                return null;
            }
        }


        public Int32 LogoTypeId
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return 0;
                }
                if (dataAvatarDict.ContainsKey("v_logo_type_id"))
                {
                    // Convert.ToInt32 accepts numeric types and numeric strings; a non-numeric
                    // string makes it throw FormatException.
                    return Convert.ToInt32(dataAvatarDict["v_logo_type_id"]);
                }
                return 0;
            }
        }


        public String LogoFilename
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return null;
                }
                if (dataAvatarDict.ContainsKey("v_logo_filename"))
                {
                    return Convert.ToString(dataAvatarDict["v_logo_filename"]);
                }
                return null;
            }
        }


        public Int32 LogoColor1
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return 0;
                }
                if (dataAvatarDict.ContainsKey("v_logo_color1"))
                {
                    return Convert.ToInt32(dataAvatarDict["v_logo_color1"]);
                }
                return 0;
            }
        }


        public Int32 LogoColor2
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return 0;
                }
                if (dataAvatarDict.ContainsKey("v_logo_color2"))
                {
                    return Convert.ToInt32(dataAvatarDict["v_logo_color2"]);
                }
                return 0;
            }
        }


        /// <summary>
        /// Uses the same greater-than-zero rule as the top-level integer flags.
        /// </summary>
        public Boolean LogoActive
        {
            get
            {
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return false;
                }
                if (dataAvatarDict.ContainsKey("standard_logo_active"))
                {
                    int active = Convert.ToInt32(dataAvatarDict["standard_logo_active"]);
                    return active > 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Builds a new value object from four getters, and each one re-reads "dataAvatar". Type is
        /// clamped to at least 1. With no avatar data, LogoTypeId is 0 and Type becomes 1; a stored
        /// type of 3 stays 3.
        /// </summary>
        public StandardAvatarVo GetStandardAvatar()
        {
            return new StandardAvatarVo
            {
                IsActive = LogoActive,
                Color1 = LogoColor1,
                Color2 = LogoColor2,
                Type = Math.Max(1, LogoTypeId)
            };
        }

        /// <summary>
        /// Rebuilds the dictionary and every child entity on each get. Callers therefore hold a
        /// snapshot, and every access pays the full construction cost again.
        /// </summary>
        public Dictionary<Int32, BuddylistTopmanagerClubEntity> FurtherClubs
        {
            get
            {
                // Keys are positions in array order, not club ids, so a three-element array yields
                // keys 0, 1 and 2.
                var furtherclubs = new Dictionary<Int32, BuddylistTopmanagerClubEntity>();
                if (ContainsKey("v_topManager_clubs"))
                {
                    // If the stored value is not an object array, `as` yields null and the empty
                    // dictionary is returned.
                    var topManagerClubs = this["v_topManager_clubs"] as Object[];
                    if (topManagerClubs != null)
                    {
                        Int32 count = 0;
                        foreach (Object tmClub in topManagerClubs)
                        {
                            // Each element must be an ASObject or this cast throws
                            // InvalidCastException. Each child constructor also runs its own
                            // non-empty Id check.
                            var buddylistTopmanagerClubEntity = new BuddylistTopmanagerClubEntity((FluorineFx.ASObject)tmClub);
                            furtherclubs.Add(count, buddylistTopmanagerClubEntity);
                            count++;
                        }
                    }
                }
                return furtherclubs;
            }
        }
    }
}
