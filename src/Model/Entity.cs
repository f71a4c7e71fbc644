/*
 * Wraps a string-to-object dictionary so a record can be read as a typed entity, and exposes that
 * dictionary through the IDictionary and ICollection members. On construction with a non-empty
 * dictionary, it builds an Id of the form type/shard/row or type/row from keys named after the
 * type, or type/<new Guid> when no such key exists. Static helpers join and split ids with the
 * same '/' separator. Protected MapTo helpers let subclasses turn raw values into ints, strings,
 * lists and ids, with defaults for missing keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using Debug = UnityEngine.Debug;

namespace ELVABEX.MVCS.Model
{
    [Serializable]
    public class Entity : ICollection<KeyValuePair<string, object>>, IDictionary<string, object>, IEntity, ICloneable
    {
        private const string IdSeparator = "/";

        /// <summary>
        /// This is the prefix of the shard key that BuildId looks up. It differs from the type only
        /// when the three-argument constructor is used.
        /// </summary>
        private readonly string _givenDbType;

        /// <summary>
        /// This is either the caller's dictionary, kept by reference, or a fresh one. Writes
        /// through this entity also change the caller's dictionary.
        /// </summary>
        private readonly IDictionary<string, object> _properties;

        private string _extractedId;

        private string _givenType;

        protected bool IsReadonly;

        /// <summary>
        /// Type and Id stay null here, and no id is built.
        /// </summary>
        public Entity()
        {
            _properties = new Dictionary<string, object>();
        }

        public Entity(string type, IDictionary<string, object> dict)
        {
            _givenType = type;
            _givenDbType = type;
            _properties = dict;

            // A null or empty dict skips BuildId and leaves Id null. A null dict also makes every
            // later dictionary member throw NullReferenceException.
            if (dict != null && dict.Count > 0)
                BuildId();
        }

        public Entity(string type, string dbType, IDictionary<string, object> dict)
        {
            _givenType = type;
            _givenDbType = dbType;
            _properties = dict;

            if (dict != null && dict.Count > 0)
                BuildId();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        #region IEntity

        public object Clone()
        {
            // MemberwiseClone is shallow: the clone shares the same property dictionary, so edits
            // through either copy show in both.
            return MemberwiseClone();
        }

        // IDictionary

        public void Add(string key, object value)
        {
            // This passes to the dictionary's Add, which rejects an existing key. The KeyValuePair
            // overload below overwrites instead.
            _properties.Add(key, value);
        }

        public bool ContainsKey(string key)
        {
            return _properties.ContainsKey(key);
        }

        public ICollection<string> Keys
        {
            get { return _properties.Keys; }
        }

        public bool Remove(string key)
        {
            return _properties.Remove(key);
        }

        public bool TryGetValue(string key, out object value)
        {
            return _properties.TryGetValue(key, out value);
        }

        public ICollection<object> Values
        {
            get { return _properties.Values; }
        }

        public object this[string key]
        {
            get { return _properties[key]; }
            set { _properties[key] = value; }
        }

        // ICollection
        public void Add(KeyValuePair<string, object> item)
        {
            if (_properties.ContainsKey(item.Key))
                _properties[item.Key] = item.Value;
            else
                _properties.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            _properties.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            // Values are compared with == on object, which is reference equality, so two
            // separately boxed 5s do not match.
            return _properties.ContainsKey(item.Key) && _properties[item.Key] == item.Value;
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            _properties.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _properties.Count; }
        }

        public bool IsReadOnly
        {
            get { return IsReadonly; }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            // Enumerable.Contains calls this class's Contains, because Entity is an ICollection.
            // The same key-and-reference match therefore decides removal.
            return Enumerable.Contains(this, item) ? _properties.Remove(item.Key) : false;
        }

        // IEnumerable

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        #endregion

        #region IModel

        public string Type
        {
            get { return _givenType; }
            protected set { _givenType = value; }
        }

        public string Id
        {
            get { return _extractedId; }
            protected set { _extractedId = value; }
        }

        #endregion

        #region STATIC

        public static string CombineId(string type, uint rowId)
        {
            // Example: ("player", 17) gives "player/17".
            return string.Format("{0}{1}{2}", type, IdSeparator, rowId);
        }

        public static string CombineId(string type, string shardId, uint rowId)
        {
            // Example: ("player", "3", 17) gives "player/3/17".
            return string.Format("{0}{1}{2}{3}{4}", type, IdSeparator, shardId, IdSeparator, rowId);
        }

        public static void SplitId(string id, out string type, out string shardId, out string rowId)
        {
            // entity_id/shard_id/row_id
            var index = id.IndexOf(IdSeparator, StringComparison.CurrentCultureIgnoreCase);

            // Only the first separator splits off the type. A leading '/' (index 0), or no
            // separator at all, throws EntityException.
            if (index > 0)
            {
                type = id.Substring(0, index);

                shardId = id.Substring(index + 1, id.Length - index - 1);

                // The rest is split once more. "player/3/17" gives shard "3" and row "17".
                // "player/17" gives an empty shard and row "17". "a/b/c/d" gives shard "b" and row
                // "c/d".
                index = shardId.IndexOf(IdSeparator, StringComparison.CurrentCultureIgnoreCase);
                if (index > 0)
                {
                    rowId = shardId.Substring(index + 1, shardId.Length - index - 1);
                    shardId = shardId.Substring(0, index);
                }
                else
                {
                    rowId = shardId;
                    shardId = string.Empty;
                }
                    
            }
            else
            {
                throw new EntityException(string.Format("invalid id ({0})", id));
            }
        }

        public static string ExtractType(string id)
        {
            string type, shardId, rowId;
            SplitId(id, out type, out shardId, out rowId);

            return type;
        }

        public static string ExtractShardId(string id)
        {
            string type, shardId, rowId;
            SplitId(id, out type, out shardId, out rowId);

            return shardId;
        }

        public static uint ExtractRowId(string id)
        {
            string type, shardId, rowId;
            SplitId(id, out type, out shardId, out rowId);

            // Convert.ToUInt32 throws for a non-numeric row part, such as the Guid that BuildId
            // uses when the record has no id key.
            return Convert.ToUInt32(rowId);
        }

        private void BuildId()
        {
            // Looks up "<type>_id" and, if present, "<dbType>_db". Example with type "player":
            // {player_id: 17, player_db: 3} gives "player/3/17". Without player_db it gives
            // "player/17". Without player_id it gives "player/<Guid>", and any _db value is
            // ignored.
            if (_properties.ContainsKey(_givenType + "_id"))
            {
                _extractedId = Convert.ToString(_properties[_givenType + "_id"]);

                if (_properties.ContainsKey(_givenDbType + "_db"))
                {
                    var shard = _properties[_givenDbType + "_db"];
                    _extractedId = shard + IdSeparator + _extractedId;
                }
            }
            else
            {
                _extractedId = Guid.NewGuid().ToString();
            }

            _extractedId = _givenType + IdSeparator + _extractedId;
        }
#endregion



        #region MAPPING
        /// <summary>
        /// Maps to id.
        /// Could be weird to put that into any Model, but this is a Model
        /// </summary>
        /// <returns>The to identifier.</returns>
        /// <param name="rowKey">Row key.</param>
        /// <param name="shardKey">Shard key.</param>
        protected string MapToId(string rowKey, string shardKey = "")
        {
            // An empty shardKey, or one that is not present, falls back to type/row text. With a
            // shard, the row value must convert to uint.
            if (shardKey.Length > 0 && ContainsKey(shardKey))
            {
                return CombineId(_givenType, this[shardKey].ToString(), Convert.ToUInt32(this[rowKey]));
            }

            return _givenType + IdSeparator + Convert.ToString(this[rowKey]);
        }

        protected string MapToForeignId(string type, string rowKey, string shardKey = "")
        {
            // A missing row key becomes 0, giving for example "club/0" rather than throwing.
            uint rowId = (ContainsKey(rowKey) ? Convert.ToUInt32(this[rowKey]) : 0);

            if (shardKey.Length > 0 && ContainsKey(shardKey))
            {
                return CombineId(type, this[shardKey].ToString(), rowId);
            }

            return type + IdSeparator + rowId;
        }

        protected uint MapToUInt(string key, uint defaultValue = 0)
        {
            uint val = defaultValue; 
            if (ContainsKey(key))
            {
                val = Convert.ToUInt32(this[key]);
            }
            return val;
        }

        protected int MapToInt(string key, int defaultValue = 0)
        {
            int val = defaultValue;
            // Unlike the other scalar mappers, this one returns defaultValue for null values and
            // failed conversions instead of throwing.
            if (ContainsKey(key) && this[key] != null)
            {
                try
                {
                    val = Convert.ToInt32(this[key]);
                }
                catch(Exception){}
            }
            return val;
        }

        protected float MapToFloat(string key, float defaultValue = 0)
        {
            float val = defaultValue;
            if (ContainsKey(key))
            {
                val = Convert.ToSingle(this[key]);
            }
            return val;
        }

        protected string MapToString(string key, string defaultValue = "")
        {
            string val = defaultValue;
            if (ContainsKey(key))
            {
                val = Convert.ToString(this[key]);
            }
            return val;
        }

        protected bool MapToBool(string key, bool defaultValue = false)
        {
            bool val = defaultValue;
            if (ContainsKey(key))
            {
                val = Convert.ToBoolean(this[key]);
            }
            return val;
        }

        protected DateTime MapToDateTime(string key, DateTime defaultValue = default(DateTime))
        {
            DateTime val = defaultValue;
            if (ContainsKey(key))
            {
                // The stored number is converted to uint first, so negative or non-numeric values
                // throw before GameConversion is called.
                val = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(this[key]), false);
            }
            return val;
        }

        protected ArrayList MapToArrayList(string key)
        {
            var list = new ArrayList();

            // Only an object[] value is copied. Any other value, including null, returns an empty
            // list.
            var array = this[key] as object[];

            if (array == null)
                return list;

            foreach (object val in array)
            {
                list.Add(val);
            }

            return list;
        }

        protected List<string> MapToList(string key)
        {
            var list = new List<string>();

            var array = this[key] as object[];

            if (array == null)
                return list;

            foreach (object val in array)
            {
                // ToString is called on each element, so a null element throws
                // NullReferenceException.
                list.Add(val.ToString());
            }

            return list;
        }

        protected List<int> MapToIntList(string key)
        {
            var list = new List<int>();

            var array = this[key] as object[];

            if (array == null)
                return list;

            foreach (object val in array)
            {
                // Convert.ToInt32 turns a null element into 0 but throws on non-numeric text.
                list.Add(Convert.ToInt32(val));
            }

            return list;
        }

        #endregion
    }
}
