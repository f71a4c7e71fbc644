/*
 * In-memory cache of service responses keyed by request id. It holds two dictionaries that Add,
 * Remove and Clear keep in step: one maps the id to its Entities, the other to the UTC time at
 * which the entry expires. Callers build ids with CreateCacheControlId and then CreateRequestId,
 * store responses with Add and read them with Get. Expired entries are dropped lazily by Get and
 * by a sweep that Add and Remove start at most about once a minute.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ServiceCache
    {
        private const string IdSeparator = "#";

        private const string KeySeparator = "/";

        private const int MinimumSecondsBeforeOutdated = 1;

        private const int MinimumSecondsBetweenCleanup = 60;

        public ServiceCache()
        {
        }

        public string CreateCacheControlId(string call, string context, uint id = 0)
        {
            // Example: ("getClub", "home", 7) gives "getClub/home/7"; the id defaults to 0.
            return call + KeySeparator + context + KeySeparator + id;
        }

        public string CreateRequestId(string cacheControlId, string fullId)
        {
            // Continuing the example, fullId "club/12" gives the request id
            // "getClub/home/7#club/12".
            return cacheControlId + IdSeparator + fullId;
        }

        public Entities Get(string requestId)
        {
            // A hit needs the id in both dictionaries.
            if (_dictRequestToResponse.ContainsKey(requestId)
                && _dictValidUntil.ContainsKey(requestId))
            {
                // One second of grace applies: an entry added at 10:00:00 with ttl 30 is served
                // until 10:00:31 UTC, after which Get removes it and returns null.
                if (_dictValidUntil[requestId].AddSeconds(MinimumSecondsBeforeOutdated) >= DateTime.UtcNow)
                {
                    return _dictRequestToResponse[requestId];
                }
                else
                {
                    Remove(requestId);
                }
            }
            return null;
        }

        public void Add(string requestId, Entities entities, int ttl)
        {
            // Dictionary.Add throws on a duplicate key, so an existing entry is removed first and
            // the new ttl replaces the old one.
            if (_dictRequestToResponse.ContainsKey(requestId))
            {
                Remove(requestId);
            }
            _dictRequestToResponse.Add(requestId, entities);
            // ttl is in seconds; with ttl 0 the entry is still served during the one-second grace
            // in Get.
            _dictValidUntil.Add(requestId, DateTime.UtcNow.AddSeconds(ttl));
            if (_lastCleanup.AddSeconds(MinimumSecondsBetweenCleanup) < DateTime.UtcNow)
            {
                Cleanup();
            }
        }

        private void Remove(string requestId)
        {
            _dictRequestToResponse.Remove(requestId);
            _dictValidUntil.Remove(requestId);
            if (_lastCleanup.AddSeconds(MinimumSecondsBetweenCleanup) < DateTime.UtcNow)
            {
                Cleanup();
            }
        }

        public void RemoveCall(string call, string context)
        {
            List<string> keysToRemove = new List<string>();
            // Matches by substring: any key that contains "call/context" anywhere is removed
            // together with its expiry.
            string stringToCheck = call + KeySeparator + context;

            // Keys are collected first because removing from a dictionary while enumerating its
            // keys throws InvalidOperationException.
            foreach (string key in _dictRequestToResponse.Keys)
            {
                if (key.Contains(stringToCheck))
                {
                    keysToRemove.Add(key);
                }
            }

            foreach (string keyToRemove in keysToRemove)
            {
                Remove(keyToRemove);
            }
        }

        private void Cleanup()
        {
            List<string> keysToRemove = new List<string>();
            foreach (KeyValuePair<string, DateTime> kvp in _dictValidUntil)
            {
                // Unlike Get, the sweep applies no grace second, so it drops every entry whose
                // expiry time has passed.
                if (kvp.Value.CompareTo(DateTime.UtcNow) < 0)
                {
                    keysToRemove.Add(kvp.Key);
                }
            }
            foreach (string key in keysToRemove)
            {
                Remove(key);
            }
            _lastCleanup = DateTime.UtcNow;
        }

        public void Clear()
        {
            _dictRequestToResponse.Clear();
            _dictValidUntil.Clear();
            // Resetting the timestamp postpones the next sweep by a full minute.
            _lastCleanup = DateTime.UtcNow;
        }

        private readonly Dictionary<string, Entities> _dictRequestToResponse = new Dictionary<string, Entities>();
        private readonly Dictionary<string, DateTime> _dictValidUntil = new Dictionary<string, DateTime>();
        private DateTime _lastCleanup = DateTime.UtcNow;
    }
}
