/*
 * Sends the cards to the server for sorting and, once a response arrives, signals completion
 * without passing any data on. The command is fired by SortCardsRequestSignal, guards the call
 * with an exclusive lock named processData_sortCards and shows a loading indicator until the
 * response.
 */
using System.Collections.Generic;

using FluorineFx;

using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    [FiredBy(typeof(SortCardsRequestSignal), false)]
    public class SortCardsCommand : RemoteCommand {
        [Inject]
        public ASObject[] UnpackedCards { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public SortCardsResponseSignal SortCardsResponseSignal { get; set; }

        //***

        private const string RequestContext = "sortCards";

        //***

        //***

        public override void Execute() {
            if (!StartExclusive(CreateRequestId()))
                return;

            ViewController.ShowLoading(RequestContext);

            var parameters = new Dictionary<string, object>();
            parameters.Add("cards", UnpackedCards);

            Service.ProcessData(RequestContext, string.Empty, parameters, OnResponse);
        }

        protected void OnResponse(EntitiesResponseVo responseVo) {
            // The response content is not read; listeners only learn that the call returned.
            SortCardsResponseSignal.Dispatch();

            ViewController.StopLoading(RequestContext);

            EndExclusive(CreateRequestId());
        }

        private string CreateRequestId() {
            return "processData" + "_" + RequestContext;
        }
    }
}
