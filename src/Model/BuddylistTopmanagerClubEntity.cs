/*
 * Represents one further club belonging to a buddy; BuddylistEntity.FurtherClubs builds one of
 * these from each element of its "v_topManager_clubs" array. The properties read the club's name,
 * code, numeric id, strength, last login and activity status from the underlying dictionary. The
 * avatar and logo getters read a nested "dataAvatar" dictionary, using the same fallbacks and the
 * same type clamping as BuddylistEntity. Every value is read on demand and nothing is cached.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class BuddylistTopmanagerClubEntity : Entity
    {
        public const string TypeName = "buddylist_topmanager_club";

        public BuddylistTopmanagerClubEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            // The base constructor sets Id from the dictionary before this check. An empty Id
            // gives Postcondition.Check a false condition with a ModelInvalidKeyException.
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public String ClubName
        {
            get
            {
                return MapToString("name");
            }
        }

        public String ClubDb
        {
            get
            {
                // The club code is read from "ccode" here, while BuddylistEntity.MainClubDb reads
                // "buddy_club_db".
                return MapToString("ccode");
            }
        }

        public Int32 ClubId
        {
            get
            {
                // The "id" key is read as a number, separately from the base Id string tested in
                // the constructor.
                return MapToInt("id");
            }
        }

        public Int32 Strength11
        {
            get
            {
                return MapToInt("strength11");
            }
        }


        public UInt32 LastLogin
        {
            get
            {
                return MapToUInt("v_lastlogin");
            }
        }


        public String ActivityStatus
        {
            get
            {
                // Reads "activity_status" without the "v_" prefix that
                // BuddylistEntity.ActivityStatus uses, even though LastLogin above keeps
                // "v_lastlogin".
                return MapToString("activity_status");
            }
        }


        public String Avatar
        {
            get
            {
                // If "dataAvatar" is not a Dictionary<string, object>, the `as` cast gives null.
                // This getter and every other avatar getter then return their defaults.
                var dataAvatarDict = this["dataAvatar"] as Dictionary<string, object>;
                if (dataAvatarDict == null)
                {
                    return null;
                }
                if (dataAvatarDict.ContainsKey("avatar"))
                {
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
                    // Convert.ToInt32 throws FormatException on a non-numeric string; it returns
                    // the number for numeric types and numeric strings.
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
                    // Only a value above zero counts as active. A stored 0, a negative value or a
                    // missing key all give false.
                    int active = Convert.ToInt32(dataAvatarDict["standard_logo_active"]);
                    return active > 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Type is clamped to at least 1, so a LogoTypeId of 0 (for example when there is no avatar
        /// data) becomes 1. Each of the four getters re-reads "dataAvatar".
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
    }
}
