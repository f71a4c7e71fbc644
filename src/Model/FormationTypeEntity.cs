using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A formation (e.g. 4-4-2): its eleven slots with their position type and place on the
    /// pitch, its label, the career level that unlocks it and its mode ("special" for special
    /// formations). Slot n is read from "pos{n}_type" (a PositionType number) and "pos{n}_x" /
    /// "pos{n}_y" (x in 0..700 across, y in 0..1000 along the pitch).
    /// </summary>
    public class FormationTypeEntity : Entity
    {
        public const string TypeName = "formation_type";

        /// <summary>
        /// Slots are numbered 1 to NumPositions.
        /// </summary>
        public const uint NumPositions = 11;

        /// <summary>
        /// OffensiveValue when the formation type gives none.
        /// </summary>
        public const int NoOffensiveValue = -9999;

        /// <summary>
        /// Position type of a slot; the combined types stand for slots between two lines.
        /// </summary>
        public enum PositionType
        {
            Kep,
            Def,
            Mid,
            Wng,
            Off,
            DefMid,
            DefWng,
            MidWng,
            MidOff,
            WngOff
        }

        public FormationTypeEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public int CareerLevel
        {
            get { return MapToInt("career_level", 0); }
        }

        public uint FormationTypeId
        {
            get { return MapToUInt("formation_type_id", 0); }
        }

        public string Label
        {
            get { return MapToString("label", string.Empty); }
        }

        public string Mode
        {
            get { return MapToString("mode", string.Empty); }
        }

        public int OffensiveValue
        {
            get { return MapToInt("offensive_value", NoOffensiveValue); }
        }

        /// <summary>
        /// Slots 1..11, each a dictionary with "type" (the PositionType as int) and "position"
        /// (a Vector2). A new dictionary is built on every call.
        /// </summary>
        public Dictionary<uint, object> GetPositionsArray()
        {
            var positions = new Dictionary<uint, object>();

            for (uint i = 1; i <= NumPositions; i++)
            {
                var prefix = "pos" + i + "_";
                positions.Add(i, new Dictionary<string, object>
                {
                    { "type", MapToInt(prefix + "type", 0) },
                    { "position", new Vector2(MapToFloat(prefix + "x", 0f), MapToFloat(prefix + "y", 0f)) }
                });
            }

            return positions;
        }

        /// <summary>
        /// The position type named by key, e.g. "MID", "mid" or "def_mid"; case and the
        /// separators "_" and "-" are ignored. An unknown name throws.
        /// </summary>
        public static PositionType MapToPosition(string key)
        {
            var name = key.Replace("_", string.Empty).Replace("-", string.Empty);

            foreach (PositionType type in Enum.GetValues(typeof(PositionType)))
            {
                if (string.Equals(type.ToString(), name, StringComparison.OrdinalIgnoreCase))
                    return type;
            }

            throw new EntityModelMapException(string.Format("unknown position type ({0})", key));
        }
    }
}
