/*
 * Reports switches to the league, liveticker or team views to the server as a clientAction
 * view_changed call with screen and viewName values; any other view name sends nothing.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller {
    public class TrackViewChangeCommand : RemoteCommand {
        [Inject]
        public TrackViewChangeVo Vo { get; set; }

        //***

        public override void Execute() {
            var parameters = (Dictionary<string, object>)null;

            switch (Vo.ViewName) {
                case "LeagueView":
                    parameters = new Dictionary<string, object>() { { "screen", "league" }, { "viewName", "games" } };
                    break;
                case "LivetickerView":
                    parameters = new Dictionary<string, object>() { { "screen", "liveticker" }, { "viewName", "games" } };
                    break;
                case "TeamView":
                    parameters = new Dictionary<string, object>() { { "screen", "player" }, { "viewName", "team" } };
                    break;
            }

            // No callback is passed and no exclusive lock is taken, so each matching view change
            // sends its own report without waiting for an answer.
            if (parameters != null)
                Service.ProcessData("clientAction", "view_changed", parameters, null);
        }
    }
}
