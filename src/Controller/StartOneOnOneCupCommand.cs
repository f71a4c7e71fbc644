/*
 * Asks the server to start a one-on-one cup chain with the requested number of rounds, holding an
 * exclusive lock keyed by the request id and showing a loading indicator while it waits.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class StartOneOnOneCupCommand : RemoteCommand {
        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public Model.OneOnOneStartCupVo RequestVo { get; set; }
        
        //***

        private const string LoadingId = "startOneOnOneCup";

        //***

        //***

        public override void Execute() {
            if (!StartExclusive(RequestVo.Id))
                return;

            ViewController.ShowLoading(LoadingId);

            var parameters = new Dictionary<string, object>();
            parameters.Add("rounds", RequestVo.Rounds);

            Service.ProcessData("united1on1", "startChain", parameters, OnResponse);
        }

        /// <summary>
        /// The response body is ignored; only the indicator and the lock are cleared.
        /// </summary>
        public void OnResponse(EntitiesResponseVo responseVo) {
            ViewController.StopLoading(LoadingId);

            EndExclusive(RequestVo.Id);
        }
    }
}
