/*
 * Runs a club search and dispatches the matching results as a SearchAggregate. Execute guards on a
 * key built from name, type and limit, then calls "clubSearch". OnResponse keeps only
 * "search_result" entities and always dispatches, even with zero results.
 */
using System.Collections.Generic;
using System.Linq;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverSearchAggregateCommand : RemoteCommand
    {
        [Inject]
        public SearchAggregateChangedSignal ChangedSignal { get; set; }

        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.SearchRequestVo RequestVo { get; set; }

        public override void Execute()
        {
            // Identical searches share one key, so a repeat is ignored while the first is still
            // pending.
            if(StartExclusive(this, CreateHash(RequestVo.SearchName, RequestVo.SearchType, RequestVo.Limit)))
            {
                Service.GetData("clubSearch",
                    new Dictionary<string, object>
                        {
                            {"limit", RequestVo.Limit},
                            {"name", RequestVo.SearchName},
                            {"type", RequestVo.SearchType}
                        },
                    OnResponse);
            }
        }

        public void OnResponse(Service.EntitiesResponseVo vo)
        {
            // Unlike the other commands, an empty response yields an empty aggregate, not null.
            var searchResult = new List<Model.SearchResultEntity>();
            foreach(var entity in vo.Entities)
            {
                if(entity.Type == "search_result")
                {
                    searchResult.Add(new Model.SearchResultEntity(entity));

                }
            }
            var aggregate = new Model.SearchAggregate(searchResult.ToArray());
            ChangedSignal.Dispatch(new Model.SearchAggregateChangedVo(aggregate));
            EndExclusive(this, CreateHash(RequestVo.SearchName, RequestVo.SearchType, RequestVo.Limit));
        }
        
        /// <summary>
        /// Builds the guard key, for example name "abc", type "club" and limit 10 give
        /// "abc/club/10".
        /// </summary>
        private static string CreateHash(string name,string type,int limit)
        {
            return string.Format("{0}/{1}/{2}", name,type, limit);
        }
    }
}
