/*
 * Describes a transfer market search and turns it into a nested dictionary and a hash id.
 * GetFilterDict always writes offset and limit. It adds a "filter" sub-dictionary only when at
 * least one criterion differs from its default, and only the criteria that differ go into it. Id
 * serialises that dictionary with DictToString and passes the text to MD5.Create. Two filters
 * whose dictionaries serialise to the same text therefore share an id, even if their raw fields
 * differ inside the default ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.Model
{
    public class TransfermarketFilterVo
    {
        /// <summary>
        /// This is the sentinel for no restriction on the four string criteria, compared by exact
        /// ordinal equality. Lowercase "all" therefore counts as an active filter, and so does
        /// null.
        /// </summary>
        private const string All = "ALL";
        public int Offset;
        public float StrengthFrom = BasePlayerEntity.MinStrength;
        /// <summary>
        /// The default page size is 25, and it is sent whether or not any filter is active.
        /// </summary>
        public int Limit = 25;
        public int AgeFrom = BasePlayerEntity.MinAge;
        public int AgeTo = BasePlayerEntity.MaxAge;
        public string LCode = "ALL";
        public string Personality = "ALL";
        public string Pos = "ALL";
        public float StrengthTo = BasePlayerEntity.MaxStrength;
        public string Talent = "ALL";

        /// <summary>
        /// The id is recomputed on every read, so it follows later changes to the fields.
        /// </summary>
        public string Id
        {
            get { return BuildId(); }
        }

        private string BuildId()
        {
            // The dictionary contents are written out, so the hash changes with the filter values.
            return MD5.Create(DictToString(GetFilterDict()));
        }

        /// <summary>
        /// Writes the entries in the dictionary's enumeration order and recurses into nested
        /// dictionaries. With an offset of 0 and no criteria, for example, the text is
        /// {offset:0;limit:25;}. Numbers go through Convert.ToString, which follows the current
        /// culture.
        /// </summary>
        private static string DictToString(IDictionary dict)
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (DictionaryEntry entry in dict)
            {
                IDictionary inner = entry.Value as IDictionary;
                sb.Append(entry.Key).Append(':').Append(inner != null ? DictToString(inner) : Convert.ToString(entry.Value)).Append(';');
            }
            return sb.Append('}').ToString();
        }

        public Dictionary<string, object> GetFilterDict()
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("offset", Offset);
            // When every criterion is at its default the whole block is left out, so an unfiltered
            // request holds only offset and limit.
            if (HasFilter())
            {
                Dictionary<string, object> fDict = new Dictionary<string, object>();
                if (HasLCode()) fDict.Add("ccode", LCode);
                if (HasPos()) fDict.Add("type", Pos);
                if (HasTalent()) fDict.Add("talent", Talent);
                if (HasPersonality()) fDict.Add("nature", Personality);
                // Once either age bound moves, both bounds are sent as min and max, so the bound
                // left at its default still appears.
                if (HasAge())
                {
                    Dictionary<string, object> ageDic = GetAge();
                    fDict.Add("age", ageDic);
                }
                if (HasStrength())
                {
                    // Math.Round uses banker's rounding: 4.26 gives 4.3 and 4.25 gives 4.2.
                    // HasStrength looks at the unrounded floats, so a bound that rounds back to
                    // the limit still adds the block.
                    Dictionary<string, double> fromToDict = GetStrangth();
                    fDict.Add("strength", fromToDict);
                }
                dict.Add("filter", fDict);
            }
            dict.Add("limit", Limit);

            return dict;
        }

        private Dictionary<string, object> GetAge()
        {
            Dictionary<string, object> fromToDict = new Dictionary<string, object>();
            fromToDict.Add("min", AgeFrom);
            fromToDict.Add("max", AgeTo);
            return fromToDict;
        }

        private Dictionary<string, double> GetStrangth()
        {
            Dictionary<string, double> fromToDict = new Dictionary<string, double>();
            double fromStrengthRound = Math.Round(StrengthFrom, 1);
            double toStrengthRound = Math.Round(StrengthTo, 1);
            fromToDict.Add("min", fromStrengthRound);
            fromToDict.Add("max", toStrengthRound);
            return fromToDict;
        }

        private bool HasAge()
        {
            // Only bounds strictly inside the global range count. An AgeFrom below MinAge alone
            // does not activate the age filter.
            return (AgeFrom > BasePlayerEntity.MinAge || AgeTo < BasePlayerEntity.MaxAge);
        }

        private bool HasStrength()
        {
            return (StrengthFrom > BasePlayerEntity.MinStrength || StrengthTo < BasePlayerEntity.MaxStrength);
        }

        private bool HasLCode()
        {
            return (LCode != All);
        }

        private bool HasPos()
        {
            return (Pos != All);
        }

        private bool HasPersonality()
        {
            return (Personality != All);
        }

        private bool HasTalent()
        {
            return (Talent != All);
        }

        private bool HasFilter()
        {
            // This is true as soon as any one criterion is active, and it decides whether a
            // "filter" sub-dictionary is added.
            return (HasLCode() || HasPos() || HasPersonality() || HasTalent() || HasAge() || HasStrength());
        }
    }
}
