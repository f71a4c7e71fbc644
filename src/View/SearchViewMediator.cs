/*
 * Connects the search view to the search request signals: each triggered search becomes one
 * request, and the next aggregate change is handed back to the view as its results.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
   [Mediates(typeof(SearchView))]
   public class SearchViewMediator : Mediator
   {
      private const int ResultAmountLimit = 25;
      
      [Inject]
      public SearchView View { get; set; }

      [Inject]
      public SearchAggregateChangedSignal SearchAggregateChangedSignal { get; set; }

      [Inject]
      public SearchRequestSignal SearchRequestSignal { get; set; }

      public override void OnRegister()
      {
         View.OnSearchTriggered.AddListener(OnSearchTriggered);
      }

      public override void OnRemove()
      {
         View.OnSearchTriggered.RemoveListener(OnSearchTriggered);
         SearchAggregateChangedSignal.RemoveListener(OnSearchAggregateChanged);
      }

      private void OnSearchTriggered(string searchName, bool lookForClub, bool lookForAccount)
      {
         // The listener is active only while a request is outstanding. The handler removes itself
         // on the first response, and OnRemove drops it if the view goes away first.
         SearchAggregateChangedSignal.AddListener(OnSearchAggregateChanged);
         // The category is "all" when both toggles are on, "club" when only club is on, and
         // otherwise "account". The view keeps at least one toggle on, so that last case means
         // only the manager toggle is on.
         SearchRequestSignal.Dispatch(new SearchRequestVo(lookForClub && lookForAccount ? "all" : lookForClub ? "club" : "account", searchName, ResultAmountLimit));
      }

      private void OnSearchAggregateChanged(SearchAggregateChangedVo vo)
      {
         SearchAggregateChangedSignal.RemoveListener(OnSearchAggregateChanged);
         
         var searchResults = (SearchAggregate) vo.Aggregate;
         View.ShowSearchResults(searchResults);
      }
   }
}
