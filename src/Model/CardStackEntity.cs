/*
 * Wraps one card stack record: the card it refers to (CardId), the amount, the number played, a
 * per-club maximum and two flags, all read on demand.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CardStackEntity : Entity
    {
        public const string TypeName = "v_card_stack";

        public CardStackEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public Int32 Amount
        {
            get
            {
                return MapToInt("amount");
            }
        }

        /// <summary>
        /// CardStacksAggregate files each stack under the decimal string of this value.
        /// </summary>
        public Int32 CardId
        {
            get
            {
                return MapToInt("card_id");
            }
        }

        public Boolean IsHidden
        {
            get
            {
                return MapToBool("is_hidden");
            }
        }

        public Int32 MaxAllowedForClub
        {
            get
            {
                return MapToInt("max_cards_allowed_for_club");
            }
        }

        public Int32 Played
        {
            get
            {
                return MapToInt("played");
            }
        }

        public Boolean Usable
        {
            get
            {
                // Inverts the stored "card_not_usable" flag. A true flag makes the stack unusable
                // and a false flag makes it usable.
                return !MapToBool("card_not_usable");
            }
        }
    }
}
