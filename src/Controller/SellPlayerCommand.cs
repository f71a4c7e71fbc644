/*
 * Puts a player on the transfer market after a two-day wait since their last trade. Execute
 * refuses a recent trade with a popup. Otherwise it takes an exclusive run keyed by player id,
 * shows loading and sends an "on_transfer" update for the player's row. OnResponse stores the
 * response code in the Vo, dispatches the Vo and ends the run. The key is rebuilt from
 * Vo.Player.Id in OnResponse, so that id must not change in between.
 */
using System;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
    public class SellPlayerCommand : RemoteCommand
    {
        [Inject]
        public GameLoca      Loca                      { get; set; }

        [Inject]
        public GameTime      Time                      { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public SellPlayerResponseSignal SellPlayerResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public SellPlayerVo Vo { get; set; }

        private const string LoadingId = "sellPlayer";

        public override void Execute()
        {
            if(!FulfillsPreconditions((Vo.Player)))
            {
                return;
            }

            // Keying by player id lets different players be sold at the same time, while a
            // repeated request for the same player is refused.
            if (!StartExclusive(this, CreateHash(Vo.Player.Id)))
            {
                return;
            }

            ViewController.ShowLoading(LoadingId);
            Service.SetElement("player", Entity.ExtractRowId(Vo.Player.Id), "on_transfer", null, OnResponse);
        }

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            ViewController.StopLoading(LoadingId);

            // The code is stored for success and failure alike. Listeners read the outcome from
            // the Vo.
            Vo.SetResponse(responseVo.ServiceResponseCode);
            SellPlayerResponseSignal.Dispatch(Vo);

            EndExclusive(this, CreateHash(Vo.Player.Id));
        }

        private bool FulfillsPreconditions(IPlayerMarketValuesEntity player)
        {
            DateTime currentTime  = Time.GetTime(false);
            TimeSpan timeDiff     = currentTime.Subtract(player.LastTrade);

            // The check is strictly more than two days. A last trade 48 h ago gives TotalDays 2.0
            // and is refused; 49 h gives about 2.04 and passes. A LastTrade later than the current
            // time gives a negative span and is refused.
            if(timeDiff.TotalDays > 2)
            {
                return true;
            }
            else
            {
                ShowPopupSignal.Dispatch(new ShowPopupVo
                {
                    Header    = Loca.GetText("label_info").ToUpper(),
                    IsWarning = true,
                    Message   = Loca.GetText("text_errortransfer7")
                });
                
                return false;
            }
        }

        /// <summary>
        /// For example, id "p1" gives "sellplayer_p1". Execute and OnResponse both call this so
        /// they use the same key.
        /// </summary>
        private static string CreateHash(string playerId)
        {
            return string.Format("sellplayer_{0}", playerId);
        }
    }
}
