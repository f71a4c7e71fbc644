/*
 * Follows live football matches. Matches are registered through AddMatch. One more than an hour
 * before kickoff is parked in a queue that CheckQueue polls every 30 seconds. Otherwise it gets a
 * LivetickerAggregate and joins a self-rescheduling Tick loop. Each tick may request match events
 * from IGameService; OnResponse sorts the results into prefetched (future) and fetched (due)
 * buckets on the aggregate. The next ticks release, deduplicate and sort those events, then
 * advance the match state and fire the injected signals. Snippet and key-event signals for live
 * events are delayed. All timing is in "scaled" match time, where real elapsed time is multiplied
 * by the match's Speedup.
 */
namespace ELVABEX.MVCS.Controller {

  using ELVABEX.MVCS.Controller.Utils;
  using ELVABEX.MVCS.Model;
  using ELVABEX.MVCS.Service;

  using strange.extensions.context.api;

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using Tools;
  using UnityEngine;
  using Random = UnityEngine.Random;

  /// <summary>
  /// Holds three dictionaries keyed by match id: queued matches, active matches, and their
  /// aggregates. DetermineState(MatchEntity), GetPenaltyDuration, GetProgress and the lookup
  /// methods index Aggregates directly, so they need the match to be active.
  /// </summary>
  public class LivetickerController {

    private const int DayInHours = 24;
    private const int DefaultTickFrequency = 1;
    private const float KeyeventSignalExtraDelay = 1f;
    private const int MaxUpdateIntervall = 60;
    private const int MaxUpdateSecond = 30;
    private const int MinDtBetweenRequests = 10;
    private const int MinInMs = 60000;
    /// <summary>
    /// Also used as a minute count: new TimeSpan(0, MinInSec, 0) is 60 minutes.
    /// </summary>
    private const int MinInSec = 60;
    private const int SecInMs = 1000;
    private const int WaitInSecondsBetweenQueueChecks = 30;

  private static readonly string[] CallStrings = new string[]
  {
    "ticker",//0
        "action",//1
        "get_matchevents",//2
        "match_id",//3
        "from",//4
        "keyevents_only",//5
        };

    private Coroutine _queueCheckRoutine;

    private Coroutine _tickRoutine;

    /// <summary>
    /// Ticks per second for the shared Tick loop: the highest Speedup among active matches, and at
    /// least 1.
    /// </summary>
    private int _tickFrequency = DefaultTickFrequency;

    public LivetickerController() {
      Matches = new Dictionary<string, MatchEntity>();
      QueuedMatches = new Dictionary<string, MatchEntity>();
      Aggregates = new Dictionary<string, LivetickerAggregate>();
      IsPaused = true;
    }

    /// <summary>
    /// Per-match live state, keyed by match id. An entry exists exactly while the match is active.
    /// </summary>
    private Dictionary<string, LivetickerAggregate> Aggregates { get; set; }

    [Inject]
    public LivetickerChangedSignal ChangedSignal { get; set; }

    [Inject]
    public LivetickerCountdownSignal CountdownSignal { get; set; }

    /// <summary>
    /// While true, Tick does not schedule another run, so the loop stops after any pending tick.
    /// </summary>
    private bool IsPaused { get; set; }

    [Inject]
    public LivetickerKeyeventSignal KeyeventSignal { get; set; }

    [Inject]
    public LivetickerTickSignal LivetickerTickSignal { get; set; }

    /// <summary>
    /// Active matches by id. GetTimeTillKickoff and GetTimeSinceKickoff read kickoff and speedup
    /// from here.
    /// </summary>
    private Dictionary<string, MatchEntity> Matches { get; set; }

    [Inject]
    public LivetickerMatcheventSignal MatcheventSignal { get; set; }

    [Inject]
    public LivetickerPlaytimeSignal PlaytimeSignal { get; set; }

    /// <summary>
    /// Matches waiting for kickoff to come within one hour. They are drained by CheckQueue.
    /// </summary>
    private Dictionary<string, MatchEntity> QueuedMatches { get; set; }

    [Inject]
    public IRoutineRunner RoutineRunner { get; set; }

    [Inject]
    public IGameService Service { get; set; }

    [Inject]
    public LivetickerSnippetSignal SnippetSignal { get; set; }

    [Inject]
    public LivetickerStateSignal StateSignal { get; set; }

    [Inject]
    public GameTime Time { get; set; }

    //
    // Public Methods
    //

    public void AddMatch(MatchEntity match) {
      // A match not yet played whose kickoff is more than an hour away is only queued. The polling
      // coroutine is started only if none is running.
      if (!match.IsPlayed && match.KickoffStamp.Subtract(Time.GetTime()).TotalHours > 1) {
        if (!QueuedMatches.ContainsKey(match.Id)) {
          QueuedMatches.Add(match.Id, match);
        }
        if (_queueCheckRoutine == null) {
          _queueCheckRoutine = RoutineRunner.StartCoroutine(CheckQueue());
        }
        return;
      }
      // Remember the pause state first: a paused controller has no live tick loop, so it must be
      // restarted below.
      bool wasPaused = IsPaused;
      IsPaused = false;
      if (!Aggregates.ContainsKey(match.Id)) {
        // The tick loop runs as fast as the fastest match needs. For example, a match with Speedup
        // 4 makes every tick run every 0.25 s.
        if (match.Speedup > _tickFrequency) {
          _tickFrequency = match.Speedup;
        }
        Matches.Add(match.Id, match);
        // The aggregate must be added before DetermineState runs, because that method reads
        // Aggregates[match.Id] for injury time and the End event.
        LivetickerAggregate aggregate = new LivetickerAggregate(match);
        Aggregates.Add(match.Id, aggregate);
        aggregate.State = DetermineState(match);

        if (wasPaused) {
          // Stop any tick still scheduled from before the pause, then tick immediately so only one
          // loop runs.
          if (_tickRoutine != null) {
            RoutineRunner.StopCoroutine(_tickRoutine);
            _tickRoutine = null;
          }
          Tick();
        }
      } else if (Aggregates[match.Id].LastUpdated > DateTime.MinValue) {
        ChangedSignal.Dispatch(new LivetickerChangedVo(Aggregates[match.Id]));
      }
    }

    /// <summary>
    /// Waits 30 seconds before each check and loops until the queue is empty. Clearing the handle
    /// at the end lets the next queued AddMatch start a new poll.
    /// </summary>
    private IEnumerator CheckQueue() {
      List<MatchEntity> unqueuedMatches = new List<MatchEntity>();
      while (QueuedMatches.Count > 0) {
        yield return new WaitForSeconds(WaitInSecondsBetweenQueueChecks);
        foreach (MatchEntity queuedMatch in QueuedMatches.Values) {
          // AddMatch takes its non-queue path here, since kickoff is within an hour, so it does
          // not touch QueuedMatches during this enumeration.
          if (queuedMatch.KickoffStamp.Subtract(Time.GetTime()).TotalHours <= 1) {
            AddMatch(queuedMatch);
            unqueuedMatches.Add(queuedMatch);
          }
        }
        // Removal happens after the loop because a Dictionary cannot be changed while it is being
        // enumerated.
        foreach (MatchEntity unqueuedMatch in unqueuedMatches) {
          QueuedMatches.Remove(unqueuedMatch.Id);
        }
        unqueuedMatches.Clear();
      }
      _queueCheckRoutine = null;
    }

    public void RemoveMatch(MatchEntity match) {
      QueuedMatches.Remove(match.Id);
      Matches.Remove(match.Id);
      Aggregates.Remove(match.Id);
      // Recompute the tick rate as the highest Speedup among the remaining matches, falling back
      // to 1.
      _tickFrequency = DefaultTickFrequency;
      foreach (MatchEntity m in Matches.Values) {
        if (m.Speedup > _tickFrequency) {
          _tickFrequency = m.Speedup;
        }
      }

      // The running tick is not stopped; pausing only keeps Tick from rescheduling itself.
      if (Aggregates.Count == 0) {
        IsPaused = true;
      }
    }

    /// <summary>
    /// Stops the queue poll but not the tick coroutine. The tick loop ends through IsPaused on its
    /// next run.
    /// </summary>
    public void Clear() {
      if (_queueCheckRoutine != null) {
        RoutineRunner.StopCoroutine(_queueCheckRoutine);
        _queueCheckRoutine = null;
      }
      Matches.Clear();
      QueuedMatches.Clear();
      Aggregates.Clear();
      _tickFrequency = DefaultTickFrequency;
      IsPaused = true;
    }

    private void Tick() {
      foreach (LivetickerAggregate aggregate in Aggregates.Values) {
        // check running state of match
        if (aggregate.LastUpdated > DateTime.MinValue && !aggregate.Match.IsRunning(Time)) {
          continue;
        }

        // request new events if intervall time is over or match second matches matchId
        int updateIntervallInSeconds = (int)Math.Ceiling((float)MinInSec / aggregate.Match.Speedup);
        // A hard floor of more than 10 real seconds between requests for the same match, whatever
        // the interval or matching second says.
        bool isMinimumTimeBetweenRequestsOver = aggregate.LastRequested.AddSeconds(MinDtBetweenRequests) < Time.GetTime();
        bool isUpdateIntervallOver = aggregate.LastRequested.AddSeconds(updateIntervallInSeconds) <= Time.GetTime();
        // Spreads requests across the minute per match. For example, kickoff second 50 and row id
        // 47 give (50 + 47 % 30) % 60 = 7, so this match may also request at second 7 of each
        // minute.
        bool isMatchSecond = Time.GetTime().Second == ((aggregate.Match.KickoffStamp.Second + (Entity.ExtractRowId(aggregate.Match.Id) % MaxUpdateSecond)) % MaxUpdateIntervall);
        if (isMinimumTimeBetweenRequestsOver && (isUpdateIntervallOver || isMatchSecond)) {
          aggregate.LastRequested = Time.GetTime();
          FetchEvents(aggregate);
          LivetickerTickSignal.Dispatch();
        }

        //handling prefetched & fetched events
        List<MatcheventEntity> events = new List<MatcheventEntity>();
        // Prefetched events are added before freshly fetched ones, so FilterEvents keeps the
        // prefetched copy when the same id appears in both.
        if (aggregate.PrefetchedEvents.Any()) {
          events.AddRange(GetPrefetchedEvents(aggregate));
        }

        if (aggregate.FetchedEvents.Values.Any()) {
          events.AddRange(aggregate.FetchedEvents.Values.ToList());
          aggregate.FetchedEvents.Clear();
        }

        if (events.Count > 0) {
          // filtering
          events = FilterEvents(events);

          // sorting
          events.Sort((sortA, sortB) => sortA.GmtTime < sortB.GmtTime ? -1 : sortA.GmtTime > sortB.GmtTime ? 1 : 0);

          // process
          if (events.Count > 0) {
            aggregate.AddMatchEvents(events);
            HandleEvents(events);
          }
          // ChangedSignal fires once, with the first batch of events. Setting LastUpdated
          // afterwards also switches on the "not running" skip at the top of the loop.
          if (aggregate.LastUpdated == DateTime.MinValue) {
            ChangedSignal.Dispatch(new LivetickerChangedVo(aggregate));
          }
          aggregate.LastUpdated = Time.GetTime();
        }

        // update matchtime
        UpdateMatchTime(aggregate);
      }

      if (!IsPaused) {
        // Reschedules itself with a delay of 1/_tickFrequency seconds, so the loop keeps going
        // until IsPaused is set.
        _tickRoutine = RoutineRunner.StartCoroutine(Timer.Start(1f / _tickFrequency, Tick));
      }
    }

    private List<MatcheventEntity> GetPrefetchedEvents(LivetickerAggregate aggregate) {
      List<MatcheventEntity> events = new List<MatcheventEntity>();
      foreach (PrefetchedMatcheventVo prefetchedEventVo in aggregate.PrefetchedEvents.Values) {
        // By default an event is released once its GMT timestamp has passed.
        bool releaseEvent = GameConversion.UnixTimestampToDateTime(prefetchedEventVo.Event.GmtTime) <= Time.GetTime();

        if (aggregate.State == LivetickerState.Penalty) {
          // During a shootout, release by playtime instead. The 20 scaled minutes of halftime and
          // pre-overtime pauses are removed from the time since kickoff. For example, 7530 s since
          // kickoff gives ceil((7530 - 1200) / 60) = 106, so events with playtime 106 or less are
          // released.
          int realPlaytime = (int)Math.Ceiling(GetTimeSinceKickoff(aggregate.Match.Id).Subtract(new TimeSpan(0, 20, 0)).TotalSeconds / MinInSec);
          releaseEvent = prefetchedEventVo.Event.Playtime <= realPlaytime;
        }

        if (releaseEvent) {
          events.Add(prefetchedEventVo.Event);
        }
      }
      // Released events are removed after the enumeration, for the same reason as in CheckQueue.
      foreach (MatcheventEntity matchevent in events) {
        aggregate.PrefetchedEvents.Remove(matchevent.Id);
      }
      return events;
    }

    private void FetchEvents(LivetickerAggregate a) {
      // Requests events from the last playtime that OnResponse recorded for this match.
      int from = a.LastUpdatedPlaytime;
      if (a.State == LivetickerState.PreKickoff) {
        // fetch matchevents 5 minutes before kickoff
        TimeSpan timeTillKickoff = GetTimeTillKickoff(a.Match.Id);
        // Within the last five minutes before kickoff, asks from playtime -5 so pre-kickoff events
        // are included.
        if (timeTillKickoff.TotalSeconds > 0 && timeTillKickoff.TotalMinutes <= 5) {
          from = -5;
        }
      }
      Service.GetData(
        CallStrings[0],
        new Dictionary<string, object>
          { { CallStrings[1], "get_matchevents" },
            { CallStrings[3], Entity.ExtractRowId(a.Match.Id) },
            { CallStrings[4], from },
            { CallStrings[5], false }
          },
        OnResponse);
    }

    /// <summary>
    /// The state only moves forward: an event whose state compares less than or equal to the
    /// current one is ignored, and StateSignal fires only on a real advance.
    /// </summary>
    private void UpdateState(LivetickerAggregate a, MatcheventEntity matchEvent) {
      LivetickerState state = DetermineState(matchEvent);
      if (a.State >= state) {
        return;
      }

      a.State = state;
      StateSignal.Dispatch(a.Match.Id, state);
    }

    public LivetickerState GetCurrentState(string matchId) {
      return Aggregates.ContainsKey(matchId) ? Aggregates[matchId].State : LivetickerState.Undefined;
    }

    /// <summary>
    /// Maps game-state event types to states. Any unmapped type gives PreKickoff, which UpdateState
    /// drops once the match has reached that state.
    /// </summary>
    private static LivetickerState DetermineState(MatcheventEntity matchEvent) {
      switch (matchEvent.EventType) {
        case MatchEventType.Kickoff1:
        case MatchEventType.Kickoff5:
          return LivetickerState.FirstHalf;

        case MatchEventType.Kickoff2:
          return LivetickerState.SecondHalf;

        case MatchEventType.Halftime:
          return LivetickerState.Halftime;

        case MatchEventType.EndRegularOvertime:
          return LivetickerState.PreOvertime;

        case MatchEventType.Kickoff3:
          return LivetickerState.OvertimeFirstHalf;

        case MatchEventType.Kickoff4:
          return LivetickerState.OvertimeSecondHalf;

        case MatchEventType.PenaltyShootingStart:
          return LivetickerState.Penalty;

        case MatchEventType.End:
          return LivetickerState.End;

        default:
          return LivetickerState.PreKickoff;
      }
    }

    /// <summary>
    /// Works out the state from the clock alone when a match is added. Each phase boundary is
    /// measured in scaled minutes and divided by Speedup. For example, with Speedup 3 the first
    /// half ends 15 real minutes plus a third of the first-half injury time after kickoff. Needs
    /// the aggregate to be in Aggregates already.
    /// </summary>
    private LivetickerState DetermineState(MatchEntity match) {
      if (match.IsPlayed) {
        return LivetickerState.End;
      }

      // More than 60 minutes before kickoff the state is Undefined.
      if (Time.GetTime() < match.KickoffStamp.Subtract(new TimeSpan(0, MinInSec, 0))) {
        return LivetickerState.Undefined;
      }

      if (Time.GetTime() < match.KickoffStamp.Subtract(new TimeSpan(0, MatchEntity.MinutesPreKickoff, 0))) {
        return LivetickerState.Start;
      }

      if (Time.GetTime() < match.KickoffStamp) {
        return LivetickerState.PreKickoff;
      }

      if (Time.GetTime() <
          match.KickoffStamp.AddMilliseconds(MinInMs * 45f / match.Speedup).AddMilliseconds(Aggregates[match.Id].InjuryTime[0] * MinInMs / match.Speedup)) {
        return LivetickerState.FirstHalf;
      }

      // Halftime lasts 900 scaled seconds (15 minutes) after minute 45. This boundary does not
      // include first-half injury time.
      if (Time.GetTime() < match.KickoffStamp.AddMilliseconds(MinInMs * 45f / match.Speedup).AddMilliseconds(900 * SecInMs / match.Speedup)) {
        return LivetickerState.Halftime;
      }

      // The second half ends after 90 scaled minutes plus the 15-minute halftime plus second-half
      // injury time.
      if (Time.GetTime() <
          match.KickoffStamp.AddMilliseconds(2 * MinInMs * 45 / match.Speedup).AddMilliseconds(Aggregates[match.Id].InjuryTime[1] * MinInMs / match.Speedup)
            .AddMilliseconds(900 * SecInMs / match.Speedup)) {
        return LivetickerState.SecondHalf;
      }

      //handling early and abondened matches
      if (Aggregates[match.Id].GetEvent(MatchEventType.End, true) != null && Aggregates[match.Id].State <= LivetickerState.EndRegular) {
        return LivetickerState.End;
      }

      // A 300-second (5-minute) pause before overtime is allowed.
      if (Time.GetTime() < match.KickoffStamp.AddMilliseconds(2 * MinInMs * 45 / match.Speedup).AddMilliseconds(900 * SecInMs / match.Speedup)
          .AddMilliseconds(300 * SecInMs / match.Speedup)) {
        return LivetickerState.PreOvertime;
      }

      // The first overtime half lasts another 900 scaled seconds.
      if (Time.GetTime() < match.KickoffStamp.AddMilliseconds(2 * MinInMs * 45 / match.Speedup).AddMilliseconds(900 * SecInMs / match.Speedup)
          .AddMilliseconds(300 * SecInMs / match.Speedup).AddMilliseconds(Math.Abs(900 * SecInMs) / match.Speedup)) {
        return LivetickerState.OvertimeFirstHalf;
      }

      if (Time.GetTime() < match.KickoffStamp.AddMilliseconds(2 * MinInMs * 45 / match.Speedup).AddMilliseconds(900 * SecInMs / match.Speedup)
          .AddMilliseconds(300 * SecInMs / match.Speedup).AddMilliseconds(MinInMs * MatchEntity.MinutesOvertime / match.Speedup)) {
        return LivetickerState.OvertimeSecondHalf;
      }

      //handling matches which ended in regular time
      if (Aggregates[match.Id].GetEvent(MatchEventType.End, true) != null && Aggregates[match.Id].State <= LivetickerState.OvertimeSecondHalf) {
        return LivetickerState.End;
      }

      // The shootout window uses GetPenaltyDuration: the real length once a PenaltyShootingEnd
      // event is stored, otherwise the maximum.
      if (Time.GetTime() <
          match.KickoffStamp.AddMilliseconds(2 * MinInMs * 45 / match.Speedup).AddMilliseconds(900 * SecInMs / match.Speedup)
            .AddMilliseconds(300 * SecInMs / match.Speedup).AddMilliseconds(MinInMs * MatchEntity.MinutesOvertime / match.Speedup)
            .AddMilliseconds(GetPenaltyDuration(match.Id) * MinInMs / match.Speedup)) {
        return LivetickerState.Penalty;
      }

      //handling matches which ended in overtime
      if (Aggregates[match.Id].GetEvent(MatchEventType.End, true) != null && Aggregates[match.Id].State <= LivetickerState.Penalty) {
        return LivetickerState.End;
      }

      // Past every window with no End event stored, the result is EndRegular.
      return LivetickerState.EndRegular;
    }

    private void UpdateMatchTime(LivetickerAggregate a) {
      switch (a.State) {
        case LivetickerState.Start:
        case LivetickerState.PreKickoff:
        case LivetickerState.Halftime:
        case LivetickerState.PreOvertime:
          // During pauses and before kickoff the UI receives a countdown. In play states it
          // receives the current playtime instead.
          CountdownSignal.Dispatch(a.Match.Id, GetCountdown(a.Match.Id), GetProgress(a.Match.Id));
          break;

        case LivetickerState.EndRegular:
        case LivetickerState.End:
          // ignored
          break;

        default:
          int secondsRunningExtraTime;
          TimeSpan regularTime = GetRegularTime(a.Match.Id, out secondsRunningExtraTime);
          PlaytimeSignal.Dispatch(a.Match.Id, regularTime, secondsRunningExtraTime, GetProgress(a.Match.Id));
          break;
      }
    }

    public void OnResponse(EntitiesResponseVo responseVo) {
      int count = responseVo.Entities.Count;
      for (int i = 0; i < count; i++) {
        MatcheventEntity matchevent = new MatcheventEntity(responseVo.Entities[i]);
        if (!Aggregates.ContainsKey(matchevent.MatchId)) {
          continue;
        }
        LivetickerAggregate a = Aggregates[matchevent.MatchId];
        // The match's current regular playtime, in whole scaled minutes rounded up, together with
        // its running extra-time seconds.
        int playtime = Mathf.CeilToInt((float)GetRegularTime(matchevent.MatchId, out int secondsRunningExtraTime).TotalSeconds / MinInSec);

        //prefetching for upcoming events
        if (!a.Match.IsPlayed) {
          // Playtime encodes extra time as a decimal digit: 45.2 means the second minute added to
          // minute 45. Here, 90 s of extra time gives ceil(1.5) = 2 to compare with that digit.
          int regularSecondsPassed = Mathf.CeilToInt(secondsRunningExtraTime / (float)MinInSec);
          int eventMinute = Mathf.FloorToInt(matchevent.Playtime);
          int eventSeconds = Mathf.RoundToInt((matchevent.Playtime - eventMinute) * 10f);
          // Uses the Minutes component of the time till kickoff, not TotalMinutes.
          int timeTillKickoff = GetTimeTillKickoff(matchevent.MatchId).Minutes + 1;
          // Events ahead of the current time are parked for later release. Boundary events
          // (kickoff, halftime, ends, side change) at exactly the current time are parked as well,
          // and so are playtime -1 events while kickoff is still more than a minute away. For
          // example, at 45:00 with 90 s of extra time, 45.3 is parked. Event 45.2 is parked only
          // if it is one of those boundary types; otherwise it is handled now.
          if (eventMinute > playtime ||
              eventMinute == playtime && eventSeconds > regularSecondsPassed ||
              (eventMinute == playtime && eventSeconds == regularSecondsPassed &&
               (matchevent.EventType == MatchEventType.Kickoff1 || matchevent.EventType == MatchEventType.Halftime || matchevent.EventType == MatchEventType.EndRegular ||
                matchevent.EventType == MatchEventType.EndOvertime || matchevent.EventType == MatchEventType.OvertimeSideChange || matchevent.EventType == MatchEventType.End)) ||
              timeTillKickoff > 1 && MathUtils.NearlyEqual(matchevent.Playtime, -1)) {
            if (!Aggregates[matchevent.MatchId].ContainsEvent(matchevent) && !a.PrefetchedEvents.ContainsKey(matchevent.Id)) {
              a.PrefetchedEvents.Add(matchevent.Id, new PrefetchedMatcheventVo(eventMinute, eventSeconds, matchevent));
              a.PrefetchedEvents.ToList().Sort((x, y) => x.Value.Event.GmtTime <= y.Value.Event.GmtTime ? -1 : 1);
            }
            // Parked events do not move LastUpdatedPlaytime forward, so the next request still
            // starts before them.
            continue;
          }
        }
        if (!Aggregates[matchevent.MatchId].ContainsEvent(matchevent) && !a.FetchedEvents.ContainsKey(matchevent.Id)) {
          a.FetchedEvents.Add(matchevent.Id, matchevent);
        }
        // The next FetchEvents asks from this playtime.
        Aggregates[matchevent.MatchId].LastUpdatedPlaytime = playtime;
      }
    }

    /// <summary>
    /// Drops events already stored in the aggregate, and any repeated ids within the list, keeping
    /// the first. The input order is kept.
    /// </summary>
    private List<MatcheventEntity> FilterEvents(List<MatcheventEntity> list) {
      List<string> ids = new List<string>();
      List<MatcheventEntity> filteredEvents = new List<MatcheventEntity>();
      int count = list.Count;
      for (int i = 0; i < count; i++) {
        MatcheventEntity matchEvent = list[i];
        if (Aggregates[matchEvent.MatchId].ContainsEvent(matchEvent) || ids.Contains(matchEvent.Id)) {
          continue;
        }
        ids.Add(matchEvent.Id);
        filteredEvents.Add(matchEvent);
      }
      return filteredEvents;
    }

    /// <summary>
    /// Assumes every event in the list belongs to the same match as the first one, as each Tick
    /// batch does.
    /// </summary>
    private void HandleEvents(List<MatcheventEntity> list) {
      int count = list.Count;
      if (count == 0) {
        return;
      }
      LivetickerAggregate aggregate = Aggregates[list[0].MatchId];

      Dictionary<float, List<MatcheventEntity>> snipObjectGroups = new Dictionary<float, List<MatcheventEntity>>();
      for (int i = 0; i < count; i++) {
        MatcheventEntity matchEvent = list[i];

        // update state
        if (!aggregate.Match.IsPlayed && matchEvent.IsGameStateEvent()) {
          UpdateState(aggregate, matchEvent);
        }

        // store injury time
        if (matchEvent.EventType == MatchEventType.InjuryTimeFirstHalf) {
          // The injury minutes carried in info1 extend the half boundaries in DetermineState and
          // cap the extra-time seconds in GetRegularTime.
          aggregate.InjuryTime[0] = Convert.ToInt32(matchEvent.Infos["info1"]);
        } else if (matchEvent.EventType == MatchEventType.InjuryTimeSecondHalf) {
          aggregate.InjuryTime[1] = Convert.ToInt32(matchEvent.Infos["info1"]);
        }

        //build delayed timed event
        if (!snipObjectGroups.ContainsKey(Math.Max(-1, matchEvent.Playtime))) {
          snipObjectGroups.Add(Math.Max(-1, matchEvent.Playtime), new List<MatcheventEntity>());
        }
        snipObjectGroups[Math.Max(-1, matchEvent.Playtime)].Add(matchEvent);
      }

      // process snippets
      foreach (KeyValuePair<float, List<MatcheventEntity>> timedEvent in snipObjectGroups) {
        HandleSnippets(timedEvent.Value.ToArray());
      }
    }

    /// <summary>
    /// Whether the group is live is decided once, from its first event, for all events in the
    /// group. delayInSeconds builds up across the group so the snippets play one after another.
    /// </summary>
    private void HandleSnippets(MatcheventEntity[] matchEvents) {
      bool isLiveEvent = IsLiveEvent(matchEvents[0]);
      float delayInSeconds = 0f;
      int processedMatchEvents = 0;
      int count = matchEvents.Length;
      for (int j = 0; j < count; j++) {
        MatcheventEntity matchEvent = matchEvents[j];
        LivetickerAggregate aggregate = Aggregates[matchEvent.MatchId];

        if (matchEvent.EventType == MatchEventType.Incoming) {
          LivetickerKeyevent keyEvent = new LivetickerKeyevent(matchEvent, null);
          // An Incoming event rejected by AddKeyEvent skips the rest of the outer loop, including
          // its MatcheventSignal.
          if (!aggregate.AddKeyEvent(keyEvent)) {
            continue;
          }
          if (isLiveEvent) {
            MatcheventEntity localMatchEvent = matchEvent;
            // Live key events fire one second after the snippets queued before them; replayed ones
            // fire at once. Goals also vibrate the device.
            RoutineRunner.StartCoroutine(Timer.Start(delayInSeconds + KeyeventSignalExtraDelay, () => {
              KeyeventSignal.Dispatch(localMatchEvent.MatchId, keyEvent);
              if (keyEvent.Type == KeyeventType.Goal) {
                Handheld.Vibrate();
              }
            }));
          } else {
            KeyeventSignal.Dispatch(matchEvent.MatchId, keyEvent);
          }
        }

        if (matchEvent.SnipObjs != null) {
          for (int i = 0; i < matchEvent.SnipObjs.Length; i++) {
            MatchSnipObjectEntity snipObject = matchEvent.SnipObjs[i];

            if (matchEvent.EventType == MatchEventType.Chance || matchEvent.EventType == MatchEventType.Exchange || matchEvent.EventType == MatchEventType.Goal ||
                matchEvent.EventType == MatchEventType.Injury || matchEvent.EventType == MatchEventType.RedCard || matchEvent.EventType == MatchEventType.Exchange ||
                matchEvent.EventType == MatchEventType.YellowCard || matchEvent.EventType == MatchEventType.YellowRedCard || matchEvent.EventType == MatchEventType.End) {
              // The first snippet of the group plays at once. After that each one waits 1.5 s
              // during a shootout, otherwise 2/Speedup seconds but at least 0.5 s. For example, at
              // Speedup 2 three snippets fire at 0, 1 and 2 s.
              snipObject.DelayInSeconds = processedMatchEvents == 0 && i == 0 ? 0 : aggregate.State == LivetickerState.Penalty ? 1.5f : Mathf.Max(2f / aggregate.Match.Speedup, 0.5f);
              delayInSeconds += snipObject.DelayInSeconds;
              processedMatchEvents++;

              // Snippet signals are scheduled only for live events or the End event. The delay
              // still adds up for the others.
              if (isLiveEvent || matchEvent.EventType == MatchEventType.End) {
                MatcheventEntity matcheventCopy = matchEvent;
                RoutineRunner.StartCoroutine(Timer.Start(delayInSeconds, () => SnippetSignal.Dispatch(matcheventCopy.MatchId, snipObject)));
              }
            }

            // A key event is made for every Talent snippet. For the last snippet of an event, one
            // is also made when the event is a key event or the snippet names a key-event type.
            if (snipObject.GetKeyeventType() == KeyeventType.Talent || (i == matchEvent.SnipObjs.Length - 1 && (matchEvent.IsKeyevent() || snipObject.GetKeyeventType() != KeyeventType.Undefined))) {
              LivetickerKeyevent keyEvent = new LivetickerKeyevent(matchEvent, snipObject);
              if (!aggregate.AddKeyEvent(keyEvent)) {
                // This continue skips only the current snippet; the event still reaches
                // MatcheventSignal below.
                continue;
              }
              if (isLiveEvent) {
                MatcheventEntity localMatchEvent = matchEvent;
                RoutineRunner.StartCoroutine(Timer.Start(delayInSeconds + KeyeventSignalExtraDelay, () => {
                  KeyeventSignal.Dispatch(localMatchEvent.MatchId, keyEvent);
                  if (keyEvent.Type == KeyeventType.Goal) {
                    Handheld.Vibrate();
                  }
                }));
              } else {
                KeyeventSignal.Dispatch(matchEvent.MatchId, keyEvent);
              }
            }
          }
        }
        MatcheventSignal.Dispatch(matchEvent.MatchId, matchEvent);
      }
    }

    public TimeSpan GetTimeTillKickoff(string matchId) {
      // Kickoff minus now, in real time. It is negative after kickoff and zero for a match that is
      // not active.
      return Matches.ContainsKey(matchId) ? Time.GetTime().Subtract(Matches[matchId].KickoffStamp).Negate() : new TimeSpan();
    }

    /// <summary>
    /// Real time since kickoff multiplied by Speedup and floored to whole seconds. For example, 10
    /// real minutes at Speedup 3 gives 30 scaled minutes. It is negative before kickoff.
    /// </summary>
    public TimeSpan GetTimeSinceKickoff(string matchId) {
      return Matches.ContainsKey(matchId)
        ? new TimeSpan(0, 0, (int)Math.Floor(Time.GetTime().Subtract(Matches[matchId].KickoffStamp).TotalMilliseconds * Matches[matchId].Speedup / SecInMs))
        : new TimeSpan();
    }

    public TimeSpan GetCountdown(string matchId) {
      switch (GetCurrentState(matchId)) {
        case LivetickerState.Start:
        case LivetickerState.PreKickoff:
          return GetTimeTillKickoff(matchId);

        case LivetickerState.Halftime:
          // Counts down to scaled minute 60 (45 of play plus 15 of halftime), never below zero.
          TimeSpan halftimeCountdown = new TimeSpan(0, MinInSec, 0) - GetTimeSinceKickoff(matchId);
          return new TimeSpan(0, 0, halftimeCountdown.TotalSeconds > 0 ? (int)halftimeCountdown.TotalSeconds : 0);

        case LivetickerState.PreOvertime:
          // Counts down to scaled minute 110 (90 + 15 halftime + 5 pause), never below zero.
          TimeSpan overtimeCountdown = new TimeSpan(0, 110, 0) - GetTimeSinceKickoff(matchId);
          return new TimeSpan(0, 0, overtimeCountdown.TotalSeconds > 0 ? (int)overtimeCountdown.TotalSeconds : 0);

        default:
          return new TimeSpan();
      }
    }

    /// <summary>
    /// Returns the displayed regular time and puts the extra-time seconds already run into the out
    /// parameter. Each phase removes the pauses before it and applies bounds through PreserveRange.
    /// For example, 47:30 scaled in the first half gives 2700 s, and 150 s of extra time capped by
    /// two injury minutes gives 120.
    /// </summary>
    public TimeSpan GetRegularTime(string matchId, out int secondsRunningExtraTime) {
      secondsRunningExtraTime = 0;
      if (!Aggregates.ContainsKey(matchId)) {
        return new TimeSpan();
      }
      int seconds;
      MatchEntity match = Aggregates[matchId].Match;
      switch (GetCurrentState(matchId)) {
        case LivetickerState.Undefined:
        case LivetickerState.Start:
          seconds = 0;
          break;

        case LivetickerState.PreKickoff:
          // Before kickoff this is now minus kickoff, so the value is negative.
          seconds = (int)Time.GetTime().Subtract(match.KickoffStamp).TotalSeconds;
          break;

        case LivetickerState.FirstHalf:
        case LivetickerState.Halftime:
          seconds = (int)MathUtils.PreserveRange(Time.GetTime().Subtract(match.KickoffStamp).TotalMilliseconds * Matches[matchId].Speedup / SecInMs, 0, 2700);
          secondsRunningExtraTime = Mathf.Clamp((int)GetTimeSinceKickoff(matchId).Subtract(new TimeSpan(0, 0, seconds)).TotalSeconds, 0, Aggregates[matchId].InjuryTime[0] * MinInSec);
          break;

        case LivetickerState.SecondHalf:
        case LivetickerState.EndRegular:
        case LivetickerState.PreOvertime:
          // 900 s of halftime is removed and the bounds are 45 to 90 minutes.
          seconds = (int)MathUtils.PreserveRange(Time.GetTime().Subtract(match.KickoffStamp).TotalMilliseconds * Matches[matchId].Speedup / SecInMs - 900,
            2700, 5400);
          secondsRunningExtraTime =
            Mathf.Clamp((int)GetTimeSinceKickoff(matchId).Subtract(new TimeSpan(0, 0, seconds)).Subtract(new TimeSpan(0, MatchEntity.MinutesHalftime, 0)).TotalSeconds,
              0, Aggregates[matchId].InjuryTime[1] * MinInSec);
          break;

        case LivetickerState.OvertimeFirstHalf:
        case LivetickerState.OvertimeSecondHalf:
          // 1200 s (halftime plus the pre-overtime pause) is removed and the bounds are 90 to 120
          // minutes.
          seconds = (int)MathUtils.PreserveRange(Time.GetTime().Subtract(match.KickoffStamp).TotalMilliseconds * Matches[matchId].Speedup / SecInMs - 1200,
            5400, 7200);
          break;

        case LivetickerState.Penalty:
          seconds = (int)MathUtils.PreserveRange(Time.GetTime().Subtract(match.KickoffStamp).TotalMilliseconds * Matches[matchId].Speedup / SecInMs - 1200,
            5400, 7200);
          // The shootout's extra-time seconds are not capped, so they keep growing through the
          // shootout.
          secondsRunningExtraTime = (int)GetTimeSinceKickoff(matchId).Subtract(new TimeSpan(0, 0, seconds)).Subtract(new TimeSpan(0, 20, 0))
            .TotalSeconds;
          break;
        case LivetickerState.End:
          // A finished match shows 120 minutes if a Kickoff3 event was stored, otherwise 90
          // minutes with the full second-half injury time.
          if (ContainsOvertime(matchId)) {
            seconds = 7200;
          } else {
            secondsRunningExtraTime = Aggregates[matchId].InjuryTime[1] * MinInSec;
            seconds = 5400;
          }
          break;
        default:
          seconds = 0;
          break;
      }
      return new TimeSpan(0, 0, seconds);
    }

    public int GetPenaltyDuration(string matchId) {
      MatcheventEntity end = Aggregates[matchId].GetEvent(MatchEventType.PenaltyShootingEnd, false);
      // The shootout length in minutes comes from the PenaltyShootingEnd playtime, truncated and
      // plus one, minus regular time and overtime. For example, if those two constants sum to 120,
      // an end at playtime 128 gives 9.
      return end == null ? MatchEntity.MinutesMaxPenaltyTime : (int)Math.Abs(end.Playtime) + 1 - MatchEntity.MinutesRegularTime - MatchEntity.MinutesOvertime;
    }

    /// <summary>
    /// Returns a fraction from 0 to 1 for progress bars. Halves are measured against 90 minutes and
    /// overtime against 120, with fixed values for pauses. Needs an active match.
    /// </summary>
    public float GetProgress(string matchId) {
      int secondsRunningExtraTime;
      TimeSpan t = GetRegularTime(matchId, out secondsRunningExtraTime);
      int minutes = t.Days * DayInHours + t.Hours * MinInSec + t.Minutes;
      switch (Aggregates[matchId].State) {
        case LivetickerState.Start:
        case LivetickerState.PreKickoff:
          return 0f;

        case LivetickerState.FirstHalf:
        case LivetickerState.SecondHalf:
          return Mathf.Clamp(minutes / 90f, 0f, 1f);

        case LivetickerState.Halftime:
          return .5f;

        case LivetickerState.EndRegular:
          return 1f;

        case LivetickerState.PreOvertime:
          return .75f;

        case LivetickerState.OvertimeFirstHalf:
        case LivetickerState.OvertimeSecondHalf:
          return Mathf.Clamp(minutes / 120f, 0f, 1f);

        case LivetickerState.Penalty:
        case LivetickerState.End:
          return 1f;

        default:
          return minutes <= MatchEntity.MinutesRegularTime
            ? Mathf.Clamp(minutes / 90f, 0f, 1f)
            : Mathf.Clamp(minutes / 120f, 0f, 1f);
      }
    }

    /// <summary>
    /// Counts one goal per Goal event. The first snippet marked IsGoal decides the side: side 1
    /// adds to Goals1 and any other side to Goals2.
    /// </summary>
    public MatchResultVo GetCurrentResult(string matchId) {
      MatchResultVo result = new MatchResultVo();
      if (!Aggregates.ContainsKey(matchId)) {
        return result;
      }
      IList<MatcheventEntity> eventList = Aggregates[matchId].GetMatchEvents();
      foreach (MatcheventEntity matchEvent in eventList) {
        if (matchEvent.EventType != MatchEventType.Goal) {
          continue;
        }
        foreach (MatchSnipObjectEntity snipObjectA1 in matchEvent.SnipObjects) {
          if (!snipObjectA1.IsGoal) {
            continue;
          }
          if (snipObjectA1.Side == 1) {
            ++result.Goals1;
          } else {
            ++result.Goals2;
          }
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Both lookups throw for a match id that is not active.
    /// </summary>
    public List<LivetickerKeyevent> GetKeyEventsByMatchId(string matchId) {
      return Aggregates[matchId].GetKeyEvents();
    }

    public List<MatcheventEntity> GetSnippetsByMatchId(string matchId) {
      return Aggregates[matchId].GetMatchEvents();
    }

    public bool ContainsOvertime(string matchId) {
      if (!Aggregates.ContainsKey(matchId)) {
        return false;
      }
      foreach (MatcheventEntity matchEvent in Aggregates[matchId].GetMatchEvents()) {
        if (matchEvent.EventType == MatchEventType.Kickoff3) {
          return true;
        }
      }
      return false;
    }

    public bool ContainsPenalty(string matchId) {
      if (!Aggregates.ContainsKey(matchId)) {
        return false;
      }
      foreach (MatcheventEntity matchEvent in Aggregates[matchId].GetMatchEvents()) {
        if (matchEvent.EventType == MatchEventType.PenaltyShootingStart) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Only events in a running phase can be live. An event is live when its minute is at or after
    /// the rounded current minute and its extra-time digit equals the extra minutes passed. For
    /// example, at 30:20 with no extra time, event 30.0 is live and 29.0 is replayed at once.
    /// </summary>
    public bool IsLiveEvent(MatcheventEntity matchevent) {
      LivetickerState state = GetCurrentState(matchevent.MatchId);
      if (state == LivetickerState.FirstHalf || state == LivetickerState.SecondHalf || state == LivetickerState.OvertimeFirstHalf || state == LivetickerState.OvertimeSecondHalf ||
          state == LivetickerState.Penalty) {
        int secondsRunningExtraTime;
        int matchTime = Mathf.RoundToInt((float)(GetRegularTime(matchevent.MatchId, out secondsRunningExtraTime).TotalSeconds / MinInSec));
        int regularSecondsPassed = Mathf.CeilToInt(secondsRunningExtraTime / (float)MinInSec);
        int eventMinute = Mathf.FloorToInt(matchevent.Playtime);
        int eventSeconds = Mathf.RoundToInt((matchevent.Playtime - eventMinute) * 10f);
        if (eventMinute >= matchTime && eventSeconds == regularSecondsPassed) {
          return true;
        }
      }
      return false;
    }
  }
}
