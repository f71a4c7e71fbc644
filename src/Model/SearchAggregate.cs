/*
 * Holds an array of search results under a single aggregate type and enumerates them. BuildId
 * forms the aggregate's key from the search type, the name and the limit.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes


    public class SearchAggregate : Aggregate, IEnumerable<SearchResultEntity>
    {
        #region Constructors

        /// <summary>
        /// Stores the array reference as given; a null array makes NumResults and enumeration throw
        /// NullReferenceException.
        /// </summary>
        public SearchAggregate(SearchResultEntity[] searchResults) : base(TypeName)
        {
            _searchResults = searchResults;
        }

        #endregion

        #region IEnumerable implementation

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Counts array slots, including null slots that the enumerator does not yield.
        /// </summary>
        public int NumResults { get { return _searchResults.Length; } }

        #endregion

        #region Public methods

        public static string BuildId(string searchType, string name, int limit)
        {
            // Example: BuildId("club", "abc", 20) gives "SearchAggregate/club/abc/20".
            return TypeName + "/" + searchType + "/" + name + "/" + limit;
        }

        #endregion

        #region IEnumerable<SearchResultEntity> implementation

        public IEnumerator<SearchResultEntity> GetEnumerator()
        {
            foreach (SearchResultEntity searchResult in _searchResults)
            {
                // Enumeration stops at the first null slot rather than skipping it: for [a, null,
                // b] only a is yielded.
                if (searchResult == null)
                {
                    break;
                }
                yield return searchResult;
            }
        }

        #endregion

        #region Non-public methods

        #region Fields

        private readonly SearchResultEntity[] _searchResults;

        #endregion

        #region Constants

        public const string TypeName = "SearchAggregate";

        #endregion

        #endregion
    }

    #endregion
}
