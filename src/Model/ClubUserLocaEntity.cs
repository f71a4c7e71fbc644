/*
 * Wraps a "locas" record whose Id must be non-empty, exposing a foreign card id plus headline,
 * price and timer values read through the base helpers.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ClubUserLocaEntity : Entity
  {
    public const string TypeName = "locas";

    public ClubUserLocaEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
    {
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    public string CardId
    {
      // The foreign-id helper is given the "card" type and the "cardId" key, with an empty string
      // as the fallback.
      get { return MapToForeignId("card", "cardId", string.Empty); }
    }

    public string Headline
    {
      get { return MapToString("headline", string.Empty); }
    }

    public int Price
    {
      get { return MapToInt("price", 0); }
    }

    public int Timer
    {
      get { return MapToInt("timer", 0); }
    }
  }
}
