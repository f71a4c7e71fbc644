/*
 * Holds one club's user events keyed by each event's Id, so adding an event whose Id is already
 * present replaces the stored one instead of duplicating it. Both enumerators walk the values of
 * that same dictionary, and Count reports its size.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ClubUserEventAggregate : Aggregate, IEnumerable<ClubUserEventEntity>
  {
    public const string TypeName = "v_user_event_list";
    public const string KEY_ITEMS = "items";
    /// <summary>
    /// Dictionary enumeration order is not guaranteed, so callers cannot rely on the order in which
    /// events were added.
    /// </summary>
    private readonly Dictionary<string, ClubUserEventEntity> _userEvents = new Dictionary<string, ClubUserEventEntity>();

    public ClubUserEventAggregate(string clubId) : base(TypeName)
    {
      ClubId = clubId;
      BuildId(ClubId);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return _userEvents.Values.GetEnumerator();
    }

    public string ClubId { get; private set; }

    public int Count
    {
      get { return _userEvents.Count; }
    }

    public void AddOrUpdateUserEvent(ClubUserEventEntity userEvent)
    {
      if (_userEvents.ContainsKey(userEvent.Id))
      {
        _userEvents[userEvent.Id] = userEvent;
      }
      else
      {
        _userEvents.Add(userEvent.Id, userEvent);
      }
    }

    public void RemoveUserEvent(ClubUserEventEntity userEvent)
    {
      // Removal goes by Id only, so any entity with a matching Id removes the stored one, and an
      // unknown Id leaves the collection unchanged.
      _userEvents.Remove(userEvent.Id);
    }

    public void Clear()
    {
      _userEvents.Clear();
    }

    public static string BuildId(string clubId)
    {
      // For club "42", the result is "v_user_event_list/42".
      return string.Format("{0}{1}{2}", TypeName, "/", clubId);
    }

    public new IEnumerator<ClubUserEventEntity> GetEnumerator()
    {
      return _userEvents.Values.GetEnumerator();
    }
  }
}
