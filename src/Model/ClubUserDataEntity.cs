/*
 * Wraps a "data_user_event" record whose Id must be non-empty and reads its fields through the
 * base helpers; only EventListIcon reshapes the stored value.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ClubUserDataEntity : Entity
  {
    public const string TypeName = "data_user_event";

    public ClubUserDataEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
    {
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    public string Category
    {
      get { return MapToString("category", string.Empty); }
    }

    public string EventListIcon
    {
      // Splits on "__", drops empty pieces and takes the second piece: "list__gift" gives "gift"
      // and "a__b__c" gives "b". Fewer than two non-empty pieces, as with the empty fallback,
      // throws IndexOutOfRangeException.
      get { return MapToString("event_list_icon", string.Empty).Split(new[] {"__"}, StringSplitOptions.RemoveEmptyEntries)[1]; }
    }

    public string GoTo
    {
      get { return MapToString("go_to", string.Empty); }
    }

    public string GoToLabel
    {
      get { return MapToString("go_to_label", string.Empty); }
    }

    public string Name
    {
      get { return MapToString("name", string.Empty); }
    }

    public int Sticky
    {
      get { return MapToInt("sticky", 0); }
    }

    public bool Trivial
    {
      // Only a stored 1 counts; any other number, including the 0 fallback, gives false.
      get { return MapToInt("trivial", 0) == 1; }
    }
  }
}
