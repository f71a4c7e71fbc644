/*
 * Saves the player's push-notification filter choices to the server and reports success through
 * ResponseSignal. Execute uses the fixed RequestId as its lock key, so only one save runs at a
 * time whatever the Id. OnResponse hides the loading indicator, sends true or false and then frees
 * the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
  public class SetAccountSettingPushNotificationCommand : RemoteCommand
  {
    #region Constants

    private const string RequestId = "accountSettingPushNotification_setFilter";
    private const string RequestAction = "set_filter";
    #endregion

    #region Constructors

    public SetAccountSettingPushNotificationCommand()
    {
    }

    #endregion

    #region Injected Properties

    [Inject]
    public PushNotificationFilterVo FilterVo { get; set; }

    [Inject]
    public string Id { get; set; }

    [Inject]
    public IPlayerPreferences PlayerPreferences { get; set; }

    [Inject]
    public SetPushNotificationSettingResponseSignal ResponseSignal { get; set; }

    [Inject]
    public ViewController ViewController { get; set; }

    #endregion

    #region Strange Methods

    public override void Execute()
    {
      if (StartExclusive(this, RequestId))
      {
        ViewController.ShowLoading(RequestId);

        // The general group is always sent as false. The other groups come from the FilterVo
        // flags.
        var data = new Dictionary<string, object>
        {
          { "filter_group_general", false },
          { "filter_group_club", FilterVo.RegisterForClub },
          { "filter_group_player", FilterVo.RegisterForPlayer },
          { "filter_group_challenge", FilterVo.RegisterForChallenge },
          { "filter_group_matchschedule", FilterVo.RegisterForMatchSchedule },
          { "filter_group_matchevent", FilterVo.RegisterForLiveticker }
        };

        // The row id taken from the injected Id picks the settings element that the "set_filter"
        // action updates.
        Service.SetElement("account_setting_pushnotification", Entity.ExtractRowId(Id), RequestAction, data, OnResponse);
      }
    }

    #endregion

    #region Methods

    public void OnResponse(EntitiesResponseVo vo)
    {
      ViewController.StopLoading(RequestId);
      // Listeners get true only for an Ok code; any other code gives false.
      ResponseSignal.Dispatch(vo.ServiceResponseCode == ServiceResponseCode.Ok);
      EndExclusive(this, RequestId);
    }

    #endregion
  }
}
