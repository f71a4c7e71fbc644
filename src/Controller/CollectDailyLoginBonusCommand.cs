/*
 * Asks the service for the daily login bonus under the "rewardLoginBonus" context, with a loading
 * indicator shown while it waits. It dispatches ShowDailyLoginBonusSignal when the server returns
 * a true result entity. The same context string keys the exclusive start and end, so a second run
 * while a request is pending sends nothing.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;

    public class CollectDailyLoginBonusCommand : RemoteCommand
    {
        private const string RequestContext = "rewardLoginBonus";

        [Inject]
        public GameLoca Loca { get; set; }
        [Inject]
        public ShowDailyLoginBonusSignal ShowDailyLoginBonusSignal { get; set; }
        [Inject]
        public ViewController ViewController { get; set; }

        public CollectDailyLoginBonusCommand(){}

        public override void Execute()
        {
            if (StartExclusive(this, RequestContext))
            {
                this.ViewController.ShowLoading("collectDailyLoginBonus");
                this.Service.ProcessData(RequestContext, string.Empty, null, OnResponse);
            }
        }

        private void OnResponse(EntitiesResponseVo vo)
        {
            // Only the first "result" entity is read. An empty list or a false value skips the
            // signal, but the indicator and the exclusive key are still released below.
            if (vo.Entities.Count > 0)
            {
                foreach (Entity entity in vo.Entities)
                {
                    if (entity.Type == "result")
                    {
                        ResultEntity result = new ResultEntity(entity);
                        if (result.Value)
                        {
                            this.ShowDailyLoginBonusSignal.Dispatch();
                        }
                        break;
                    }
                }
            }

            this.ViewController.StopLoading("collectDailyLoginBonus");
            EndExclusive(this, RequestContext);
        }
    } // class
} // namespace
