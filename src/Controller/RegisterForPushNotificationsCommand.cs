/*
 * Registers the device for remote push notifications once and reports the token to the server.
 * Execute returns early when GameConfig already holds a token. Otherwise it retains the command,
 * subscribes to the plugin's registration event and starts registration. OnRegisterSuccess
 * unsubscribes, then on an error logs a warning and releases. On success it sends the token,
 * stores it in GameConfig and releases.
 */
using ELVABEX.MVCS.Model;
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace ELVABEX.MVCS.Controller
{
  public class RegisterForPushNotificationsCommand : RemoteCommand
  {
    //=========================================================================
    public RegisterForPushNotificationsCommand()
    {
    }

    //-------------------------------------------------------------------------
    [Inject]
    public IConfig GameConfig { get; set; }

    [Inject]
    public PushNotificationController PushNotificationController { get; set; }

    //-------------------------------------------------------------------------
    public override void Execute()
    {
      if (!string.IsNullOrEmpty(GameConfig.DeviceToken))
      {
        return;
      }

      // Retain keeps the command alive until the asynchronous callback arrives. Each path in
      // OnRegisterSuccess ends with Release.
      Retain();
      NotificationService.DidFinishRegisterForRemoteNotificationEvent += OnRegisterSuccess;
      NPBinding.NotificationService.RegisterForRemoteNotifications();
    }

    //-------------------------------------------------------------------------
    private void OnRegisterSuccess(string deviceToken, string errorMessage)
    {
      // The handler unsubscribes before doing anything else, so a later registration event does
      // not reach this command again.
      NotificationService.DidFinishRegisterForRemoteNotificationEvent -= OnRegisterSuccess;

      if (!string.IsNullOrEmpty(errorMessage))
      {
        Debug.LogWarning("PushNotification registration failed: " + errorMessage);
        Release();
        return;
      }

      var data = new Dictionary<string, object>
      {
        { "device_token", deviceToken },
        { "platform", 2 }
      };
      
      // No callback is passed, so the server's reply is never checked. The token is stored on the
      // next line whatever the reply.
      Service.ProcessData("pushNotification", "register_device", data, null);
      GameConfig.DeviceToken = deviceToken;

      Release();
    }
  }
}
