/*
 * Turns a click on a search-result row into a change to the profile screen of that row's club; the
 * mediator listens to the row only between OnRegister and OnRemove.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Opens the profile of the club in a clicked search result, marked as called from the search.
    /// </summary>
    [Mediates(typeof(SearchResult))]
    public class SearchResultMediator : Mediator
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public SearchResult View { get; set; }

        public override void OnRegister()
        {
            View.OnClicked.AddListener(OnResultClicked);
        }

        public override void OnRemove()
        {
            View.OnClicked.RemoveListener(OnResultClicked);
        }

        private void OnResultClicked(SearchResultEntity result)
        {
            // A row clicked before SetData has given it a result dispatches null, and that click
            // is ignored.
            if (result == null)
            {
                return;
            }

            // The club id goes under the "ClubId" key, the param ProfileView reads for the club it
            // shows.
            var viewParams = new ViewParams(GetType()) {{"ClubId", result.ClubId}};
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ProfileView), viewParams, result.ClubId, true));
        }
    }
}
