/*
 * Wraps one club user event record, held as a key-value map by the Entity base and read through
 * its MapTo helpers, and exposes typed read-only views of its fields. Construction requires a
 * non-empty Id, and equality and hashing go by Id alone. Every getter reads the map on each call,
 * so nested wrappers and the index dictionary in Loca are built anew each time. Several getters
 * fall back between alternate keys, so records carrying either key set read the same way.
 */
namespace ELVABEX.MVCS.Model
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Text.RegularExpressions;

    using FluorineFx;

    /// <summary>
    /// Class ClubUserEventEntity.
    /// </summary>
    public class ClubUserEventEntity : Entity, IEquatable<ClubUserEventEntity>
    {
        #region Const & Readonly & Static Fields
        /// <summary>
        /// Category names as plain strings; none of the getters here compare against them.
        /// </summary>
        public const string CategoryClub     = "club";
        public const string CategoryMatch     = "match";
        public const string CategoryOffer     = "offer";
        public const string CategoryPlayer    = "player";
        public const string CategorySystem    = "system";
        public const string CategoryUnited1On1 = "united1on1";

        public const string TypeName          = "club_user_event";
        public const string TypeNameHistory   = "v_user_event_history_list";
        #endregion

        #region Constructor
        public ClubUserEventEntity(string typeName, IDictionary<string, object> dictParams) : base(typeName, dictParams)
        {
            // Runs after the base constructor has filled the map, so a record with an empty Id
            // fails with ModelInvalidKeyException; Equals and GetHashCode depend on Id being
            // present.
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }
        #endregion

        #region IEquatable implementation
        public bool Equals(ClubUserEventEntity other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Requiring the exact runtime type stops a subclass instance from equaling a base
            // instance with the same Id, which keeps Equals symmetric.
            if (GetType() != other.GetType())
            {
                return false;
            }
            return Id == other.Id;
        }
        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as ClubUserEventEntity);
        }

        public override int GetHashCode()
        {
            // Matches Equals: equal entities share an Id and therefore a hash code.
            return Id.GetHashCode();
        }

        #region Public Properties
        public ClubUserDataEntity Data
        {
            get
            {
                // A new wrapper is made on every read; a missing or non-ASObject value reaches the
                // constructor as null.
                return new ClubUserDataEntity(this["data_user_event"] as ASObject);
            }
        }
        public ClubUserEmployeePortraitEntity EmployeePortrait
        {
            get
            {
                // Yields null when the field is missing or null instead of building an empty
                // wrapper.
                return (this["v_employee_portrait"] != null) ? new ClubUserEmployeePortraitEntity(this["v_employee_portrait"] as ASObject) : null;
            }
        }
        public Dictionary<string, object> Loca
        {
            get
            {
                object locas = this["locas"] ;
                if (locas is Dictionary<string, object>)
                {
                    return (locas as Dictionary<string, object>);
                }
                else if (locas is object[])
                {
                    // An array becomes a dictionary keyed by index strings, so [a, b] turns into
                    // {"0": a, "1": b} and callers get one shape either way.
                    object[] p = (locas as object[]);
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    for (int i = 0; i < p.Length; ++i)
                    {
                        dict.Add(i.ToString(), p[i]);
                    }
                    return dict;
                }
                else
                {
                    // A missing field or any other type gives null.
                    return null;
                }
            }
        }
        public DateTime ActiveDateTime
        {
            get
            {
                // Prefers active_stamp and falls back to active, passing default(DateTime) as the
                // fallback value.
                return MapToDateTime(ContainsKey("active_stamp") ? "active_stamp" : "active", default(DateTime));
            }
        }
        public DateTime ChangeDateTime
        {
            get
            {
                return MapToDateTime(ContainsKey("change_stamp") ? "change_stamp" : "passed", default(DateTime));
            }
        }
        public bool IsNew
        {
            get
            {
                // Only the value 1 counts as new; a missing field takes the default 0 and reads as
                // false.
                return MapToInt("v_is_new", 0) == 1;
            }
        }
        public uint Param
        {
            get
            {
                return MapToUInt("param", 0u);
            }
        }
        public object[] Rewards
        {
            get
            {
                // A value that is not an object array also comes back as null.
                return this.ContainsKey("v_rewards") ? this["v_rewards"] as object[] : null;
            }
        }
        public string Text
        {
            get
            {
                // Line breaks are normalised one at a time, so "\r\n" ends up as two newlines;
                // "<color #fff>" becomes "<color=#fff>".
                StringBuilder sb = new StringBuilder(MapToString("text", string.Empty));
                sb.Replace("<br>", "\n");
                sb.Replace("\\n", "\n");
                sb.Replace("\r", "\n");
                sb.Replace("<color ", "<color=");
                sb.Replace("<strong>", "<b>");
                sb.Replace("</strong>", "</b>");

                sb.Replace("</link>", string.Empty);

                // Opening tags such as <link Object{...}> are removed, with the lazy match
                // stopping at the first "}>"; the closing tags were stripped above, so the linked
                // words stay as plain text.
                return Regex.Replace(sb.ToString(), "<link Object{(.)*?}>", string.Empty);
            }
        }
        public string Title
        {
            get
            {
                return MapToString("title", string.Empty);
            }
        }
        public ASObject Entity
        {
            get
            {
                if (this.ContainsKey("ent"))
                {
                    // A non-ASObject value under ent also yields null.
                    return this["ent"] as ASObject;
                }
                return null;
            }
        }
        public uint Passed
        {
            get
            {
                // Reads the same passed key that ChangeDateTime uses as its date fallback, here as
                // an unsigned number defaulting to 0.
                return MapToUInt("passed", 0u);
            }
        }

        #endregion

    }
}
