/*
 * Wraps a reward record's dictionary as an entity of type "reward". Amount, category and reward
 * type are read with defaults of zero or an empty string.
 */
using FluorineFx;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class MatchRewardEntity : Entity
  {
    #region Constants

    public const string TypeName = "reward";

    #endregion

    #region Constructor & Destructor

    public MatchRewardEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
    {
      // Construction fails if the entity's Id is empty.
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    #endregion

    #region Properties

    public int Amount
    {
      get { return MapToInt("amount", 0); }
    }

    public string Category
    {
      get { return MapToString("category_reward", string.Empty); }
    }

    public ASObject Entity
    {
            get
            {
                // Prefers the "entity" key and falls back to "v_dataEntity". The as cast gives
                // null when the stored value is not an ASObject.
                return this[ContainsKey("entity") ? "entity" : "v_dataEntity"] as ASObject;
            }
        }

    public string RewardType
    {
      get { return MapToString("reward_type", string.Empty); }
    }

    #endregion
  }
}
