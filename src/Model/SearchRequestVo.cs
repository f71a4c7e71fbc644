/*
 * Builds a "SearchAggregate" request with an empty id, then replaces Id with the result of
 * SearchAggregate.BuildId. The three properties are assigned first because BuildId is called with
 * their values, so swapping the order would pass nulls and zero.
 */
namespace ELVABEX.MVCS.Model
{
    public class SearchRequestVo : RequestVo
    {
        public SearchRequestVo(string searchType, string searchName, int limit)
            : base("SearchAggregate", string.Empty)
        {
            SearchType = searchType;
            SearchName = searchName;
            Limit = limit;
            Id = SearchAggregate.BuildId(SearchType, SearchName, Limit);
        }

        public int Limit { get; private set; }

        public string SearchName { get; private set; }

        public string SearchType { get; private set; }
    }
}
