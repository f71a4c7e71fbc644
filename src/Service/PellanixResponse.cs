/*
 * Turns a server reply object into an EntitiesResponseVo for the caller's callback, and reacts to
 * the meta and exception data along the way. ResultReceived first extracts entities from the
 * payload, which dispatches notification and logout signals as a side effect, and only then checks
 * the leading ok flag. On success it reads meta for a version trigger, the clock offset, the cache
 * lifetime and a login token. On failure it picks a response code from meta or from the HTTP
 * status. Callback and an optional GameTime are set through SetParams before the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using DateTime = System.DateTime;
using Convert = System.Convert;

namespace ELVABEX.MVCS.Service {
    
    class PellanixResponse : HttpResponse {
        
        [Inject]
        public ServiceCache Cache { get; set; }
        
        public Action<EntitiesResponseVo> Callback { get; set; }
        
        [Inject]
        public IDataStorage DataStorage { get; set; }
        
        [Inject]
        public SessionLoggedOutSignal LoggedOutSignal { get; set; }
        
        [Inject]
        public TriggerMaintenanceSignal MaintenanceSignal { get; set; }
        
        [Inject]
        public NotificationResponseSignal NotificationResponseSignal { get; set; }
        
        [Inject]
        public GameTime Time { get; set; }
        
        [Inject]
        public VersionMismatchSignal VersionMismatchSignal { get; set; }
        
        private const string KeyException = "exception_";

        private const string KeyExceptionLoggedOut = "loggedout";

        private const string KeyExceptionShowClient = "showclient";

        private const string KeyMeta = "meta";

        private const string KeyNotification = "notification";

        private const string KeyOk = "ok";

        private const string KeyPayload = "payload";

        private const string MetaKeyCaching = "caching";

        private const string MetaKeyTimestamp = "timestamp";

        /// <summary>
        /// Keys whose values are nested entity maps. They are recursed into rather than turned into
        /// entities themselves.
        /// </summary>
        private readonly string[] _containerTypes = new string[] {
                KeyPayload,
                KeyNotification
            };

        private readonly string[] _ignoreTypes = new string[0];
        
        /// <summary>
        /// Returns this so the call can be chained after construction. A null time keeps the
        /// injected GameTime.
        /// </summary>
        public PellanixResponse SetParams(Action<EntitiesResponseVo> callback, GameTime time = null) {
            Callback = callback;

            if (time != null) {
                Time = time;
            }

            return this;
        }
        
        /// <summary>
        /// Entities are extracted before the ok check, so notifications and logout signals fire
        /// even for failed replies. A result that isn't an ASObject gives an empty entity list.
        /// </summary>
        public override void ResultReceived(object result, int statusCode) {
            EntitiesResponseVo vo = new EntitiesResponseVo {
                Entities = ExtractEntitiesAndHandleNotifications(result as ASObject)
            };

            if (IsOk(result as ASObject)) {
                vo.ServiceResponseCode = ServiceResponseCode.Ok;

                Dictionary<string, object> meta = ExtractMeta(result as ASObject);

                if (meta.ContainsKey("trigger")) {
                    ASObject trigger = meta["trigger"] as ASObject;

                    // A version_mismatch trigger dispatches its signal and returns at once. No
                    // clock sync, caching or token storage follows, and Callback is never called
                    // for this reply.
                    foreach (var entry in trigger) {
                        switch (entry.Key) {
                            case "version_mismatch":
                                VersionMismatchSignal.Dispatch();

                                return;
                        }
                    }


                }

                if (Time != null && meta.ContainsKey(MetaKeyTimestamp)) {
                    // Stores server time minus local UTC now. For example, a server timestamp 30
                    // seconds ahead of the device gives an offset of +30 s.
                    Time.ServerSyncOffset = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(meta[MetaKeyTimestamp]), false).Subtract(DateTime.UtcNow);
                }

                // Only a positive caching value stores the entities under this request's
                // RequestId. Zero or a negative value leaves the cache untouched.
                if (meta.ContainsKey(MetaKeyCaching) && Convert.ToInt32(meta[MetaKeyCaching]) > 0) {
                    Cache.Add(RequestId, vo.Entities, Convert.ToInt32(meta[MetaKeyCaching]));
                }

                if (meta.ContainsKey("token")) {
                    SecurePlayerPrefs.SetToken("login_token", Convert.ToString(meta["token"] as string));
                }
            }
            else {
                // On failure the result may not be an ASObject, so meta falls back to an empty
                // dictionary.
                Dictionary<string, object> meta = result is ASObject ? ExtractMeta(result as ASObject) : new Dictionary<string, object>();

                // token_delete in meta takes precedence over any HTTP status code.
                if (meta.ContainsKey("token_delete")) {
                    vo.ServiceResponseCode = ServiceResponseCode.TokenDelete;
                }
                else {
                    switch (statusCode) {
                        case HttpPellanixMaintenance: {
                            vo.ServiceResponseCode = ServiceResponseCode.MaintenanceMode;

                            break;
                        }
                        default: {
                            vo.ServiceResponseCode = ServiceResponseCode.ServiceFailure;

                            break;
                        }
                    }
                }
            }

            if (Callback != null) {
                Callback(vo);
            }
        }

        public override void TriggerMaintenance() {
            MaintenanceSignal.Dispatch();
        }

        /// <summary>
        /// Success requires the first entry of the dictionary to be ok with a value above zero, so
        /// the check depends on key order. An ok key in any later position counts as failure, as
        /// does an empty or null dictionary.
        /// </summary>
        protected bool IsOk(Dictionary<string, object> d) {
            if (d == null || d.Count <= 0) {
                return false;
            }

            KeyValuePair<string, object> firstElm = d.ElementAt(0);

            return firstElm.Key == KeyOk && Convert.ToInt32(firstElm.Value) > 0;
        }

        /// <summary>
        /// Depth 0 only descends into payload and ignores every other top-level key. At deeper
        /// levels each key has its last four characters cut off to form the entity type, so every
        /// key must be at least four characters long; for example, a ten-character key yields a
        /// six-character type.
        /// </summary>
        protected Entities ExtractEntitiesAndHandleNotifications(Dictionary<string, object> d, int depth = 0) {
            Entities entities = new Entities();

            if (d == null) {
                return new Entities();
            }

            if (depth == 0) {
                return d.ContainsKey(KeyPayload)
                    ? ExtractEntitiesAndHandleNotifications(d[KeyPayload] as Dictionary<string, object>, depth + 1)
                    : new Entities();
            }

            foreach (var entry in d) {
                string baseType = entry.Key.Substring(0, entry.Key.Length-4);

                if (_ignoreTypes.Contains(baseType)) {
                    continue;
                }

                // Only the loggedout and showclient exception subtypes are handled. Any other
                // exception_ key is dropped without producing an entity.
                if (baseType.StartsWith(KeyException)) {
                    string subType = baseType.Substring(KeyException.Length);

                    switch (subType) {
                        case KeyExceptionLoggedOut: {
                            // The logout signal fires only while DataStorage reports a logged-in
                            // session, so a repeated loggedout exception after logout does
                            // nothing.
                            if (DataStorage.IsLoggedIn) {
                                LoggedOutSignal.Dispatch(true);
                            }

                            break;
                        }
                        case KeyExceptionShowClient: {
                            entities.Add(new Entity(baseType, (Dictionary<string, object>) entry.Value));

                            break;
                        }
                    }
                }
                else if (_containerTypes.Contains(baseType)) {
                    Entities retrievedEntities = ExtractEntitiesAndHandleNotifications(entry.Value as Dictionary<string, object>, depth + 1);

                    // Entities found inside notification go to NotificationResponseSignal instead
                    // of the returned list. Entities from a nested payload are merged into this
                    // level's list.
                    if (baseType == KeyNotification) {
                        NotificationResponseSignal.Dispatch(retrievedEntities);
                    }
                    else {
                        entities.AddRange(retrievedEntities);
                    }
                }
                else if (entry.Value is Dictionary<string, object>) {
                    entities.Add(new Entity(baseType, entry.Value as Dictionary<string, object>));
                }
                else {
                    // A value that isn't a dictionary is wrapped under items. Because it is cast
                    // as object[], any other value type ends up as a null items entry.
                    entities.Add(new Entity(baseType, new Dictionary<string, object> {{"items", entry.Value as object[]}}));
                }
            }

            return entities;
        }

        protected Entities ExtractEntitiesAndHandleNotifications(string type, object[] arr) {
            Entities entities = new Entities();

            // Each array element is cast to a dictionary, so an element of any other type throws
            // InvalidCastException.
            foreach (var elm in arr) {
                entities.Add(new Entity(type, (Dictionary<string, object>) elm));
            }

            return entities;
        }

        /// <summary>
        /// Returns an empty dictionary when meta is absent. A meta value that isn't a dictionary
        /// yields null.
        /// </summary>
        protected Dictionary<string, object> ExtractMeta(Dictionary<string, object> d) {
            return d.ContainsKey(KeyMeta) ? d[KeyMeta] as Dictionary<string, object> : new Dictionary<string, object>();
        }
    }
}
