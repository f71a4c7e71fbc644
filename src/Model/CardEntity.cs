/*
 * Describes one card definition and defines the string constants for card categories,
 * subcategories, names, contexts and rarities. The static GetIconForContext and GetLabelForContext
 * map a context string to an icon name or a label key, and return a fallback for any context they
 * do not list. The instance properties read the card's fields from the base dictionary on every
 * access.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CardEntity : Entity
    {
        public const string CategoryAction = "action";
        public const string CategoryCoupon = "coupon";
        public const string CategoryPlayer = "player";
        public const string CategoryTraining = "training";

        public const string SubcategoryInjury = "injury";
        public const string SubcategoryForm = "form";
        public const string SubcategoryStamina = "stamina";
        public const string SubcategoryFreshness = "freshness";
        public const string SubcategoryTrainTalent = "train_talent";
        public const string SubcategoryEncourageTalent = "encourage_talent";
        public const string SubcategoryLoanPlayer = "loan_player";

        public const string NameReduceInjury = "reduce_injury";
        public const string NameRemoveBruised = "remove_bruised";
        public const string NameInstantHeal = "instant_heal";

        /// <summary>
        /// The context constants are compile-time strings, which lets the static mappers below use
        /// them directly as switch case labels.
        /// </summary>
        public const string ContextActionHalftime = "halftime";
        public const string ContextPlayerCondition = "condition";
        public const string ContextPlayerContract = "contract";
        public const string ContextPlayerNickname = "nickname";
        public const string ContextPlayerScouting = "scouting";
        public const string ContextPlayerTalent = "talent";
        public const string ContextPlayerTrainingFocus = "training_focus";
        public const string ContextSquad = "squad";

        public const string RarityCommon = "common";
        public const string RarityCoupon = "coupon";
        public const string RarityRare = "rare";
        public const string RaritySpecial = "special";
        public const string RarityUltrarare = "ultrarare";
        public const string RarityUncommon = "uncommon";

        public const string TypeName = "card";

        /// <summary>
        /// Any context without a case falls through to "questions_answers". That covers "scouting",
        /// "training_focus", "squad", null and any unknown string; a null switch value matches no
        /// case.
        /// </summary>
        public static string GetIconForContext(string context)
        {
            switch (context)
            {
                case CardEntity.ContextActionHalftime:
                    return "cd_action";
                case CardEntity.ContextPlayerTalent:
                    // For the talent context the icon name is the context value itself, "talent".
                    return CardEntity.ContextPlayerTalent;
                case CardEntity.ContextPlayerCondition:
                    return "player_injury";
                case CardEntity.ContextPlayerContract:
                    return "contract_special";
                case CardEntity.ContextPlayerNickname:
                    return "cd_player";
            }
            return "questions_answers";
        }

        /// <summary>
        /// Handles one more context than GetIconForContext, namely "training_focus". Any other
        /// context, null included, yields String.Empty, so callers can test for an empty label.
        /// </summary>
        public static string GetLabelForContext(string context)
        {
            switch (context)
            {
                case CardEntity.ContextActionHalftime:
                    return "label_halftimeaction";
                case CardEntity.ContextPlayerTalent:
                    return "label_talent";
                case CardEntity.ContextPlayerCondition:
                    return "label_playercondition";
                case CardEntity.ContextPlayerContract:
                    return "label_contract";
                case CardEntity.ContextPlayerNickname:
                    return "label_nickname";
                case CardEntity.ContextPlayerTrainingFocus:
                    return "label_trainingfocus";
            }
            return String.Empty;
        }

        /// <summary>
        /// Id is set by the base constructor. An empty Id gives Postcondition.Check a false
        /// condition with a ModelInvalidKeyException.
        /// </summary>
        public CardEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public Int32 CareerPoints
        {
            get
            {
                return MapToInt("career_points");
            }
        }

        public String Category
        {
            get
            {
                return MapToString("category");
            }
        }

        public String Context
        {
            get
            {
                return MapToString("context");
            }
        }

        public String DescriptionReplacementValue
        {
            get
            {
                // Returned exactly as read from "v_desc_replacement_val"; no formatting or
                // substitution happens here.
                return MapToString("v_desc_replacement_val");
            }
        }

        public Int32 Level
        {
            get
            {
                return MapToInt("level");
            }
        }

        public Int32 TriggerThreshold
        {
            get
            {
                return MapToInt("trigger_threshold");
            }
        }

        /// <summary>
        /// CardsAggregate.GetCardByName compares this value with ==, so names must match exactly,
        /// including case.
        /// </summary>
        public String Name
        {
            get
            {
                return MapToString("name");
            }
        }

        public String Rarity
        {
            get
            {
                return MapToString("rarity");
            }
        }

        public String SubCategory
        {
            get
            {
                return MapToString("subcategory");
            }
        }
    }
}
