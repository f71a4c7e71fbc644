using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.View {
    /// <summary>
    /// This helper class can be used to pass some additional arguments to an
    /// AbstractView.
    /// </summary>
    public class ViewParams : IDictionary<string, object> {
        #region members

        /// <summary>
        /// Holds all entries; every dictionary member forwards here.
        /// </summary>
        readonly Dictionary<string, object> _params = new Dictionary<string, object>();

        #endregion

        #region construction and destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="callingType"></param>
        public ViewParams(Type callingType = null) {
            // Type that created these parameters; it is not part of Equals or GetHashCode.
            this.CallingType = callingType;
        }

        #endregion

        /// <summary>
        /// Explicit generic enumerator so foreach over ViewParams yields typed pairs while the
        /// public GetEnumerator stays non-generic.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator() {
            return _params.GetEnumerator();
        }

        #region public methods

        public Type CallingType {
            get;
            private set;
        }

        /// <summary>
        /// Overridden to support compare by value.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj) {
            // Compares the entries of this instance against the other; both must hold the same
            // number of entries, so extra keys in the other make them unequal.
            var other = obj as ViewParams;
            if (other == null || other.Count != _params.Count) {
                return false;
            }
            foreach (var param in _params) {
                if (!other.Contains(param)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Overridden to support equality comparision by Equals method.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode() {
            // Sums the per-entry hashes, so it depends only on the contents, not on the
            // dictionary's internal ordering.
            var hash = 19;
            foreach (var keyValue in _params) {

                // SafeGetHashCode returns 0 for null values, so null entries are allowed here.
                hash += ObjectUtils.SafeGetHashCode(keyValue.Key)*5 + ObjectUtils.SafeGetHashCode(keyValue.Value);
            }
            return hash;
        }

        #endregion

        #region IDictionary<string, object> implementation

        public void Add(string key, object value) {
            // Throws on a duplicate key; use the indexer to overwrite.
            _params.Add(key, value);
        }

        public bool ContainsKey(string key) {
            return _params.ContainsKey(key);
        }

        public ICollection<string> Keys {
            get {
                return _params.Keys;
            }
        }

        public bool Remove(string key) {
            return _params.Remove(key);
        }

        public bool TryGetValue(string key, out object value) {
            return _params.TryGetValue(key, out value);
        }

        public ICollection<object> Values {
            get {
                return _params.Values;
            }
        }

        public object this[string key] {
            get {
                // Throws KeyNotFoundException for a missing key; use TryGetValue when the key may
                // be absent.
                return _params[key];
            }
            set {
                _params[key] = value;
            }
        }

        #endregion //IDictionary

        #region IEnumerable implementation

        public IEnumerator GetEnumerator() {
            return _params.GetEnumerator();
        }

        #endregion //IEnumerable

        #region ICollection<KeyValuePair<string,T>> implementation

        /// <summary>
        /// Pair-based Add, CopyTo and pair-based Remove throw; use the string-keyed members
        /// instead.
        /// </summary>
        public void Add(KeyValuePair<string, object> item) {
            throw new NotImplementedException();
        }

        public void Clear() {
            _params.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item) {
            return _params.Contains(item);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) {
            throw new NotImplementedException();
        }

        public int Count {
            get {
                return _params.Count;
            }
        }

        /// <summary>
        /// Always writable.
        /// </summary>
        public bool IsReadOnly {
            get {
                return false;
            }
        }

        public bool Remove(KeyValuePair<string, object> item) {
            throw new NotImplementedException();
        }

        #endregion
    }
}
