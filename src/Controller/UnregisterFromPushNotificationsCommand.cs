using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;

#if UNITY_IOS
using NotificationServices = UnityEngine.iOS.NotificationServices;
using NotificationType = UnityEngine.iOS.NotificationType;
#endif

namespace ELVABEX.MVCS.Controller 
{
    public class UnregisterFromPushNotificationsCommand : RemoteCommand
    {				
        public UnregisterFromPushNotificationsCommand() 
        {
        }
		
		[Inject]
		public IConfig GameConfig { get; set; }

        [Inject]
        public PushNotificationController PushNotificationController { get; set; }

		public override void Execute()
		{
			if (String.IsNullOrEmpty(GameConfig.DeviceToken))
				return;

            Dictionary<string, object> data = new Dictionary<string, object> () 
            { 
                { "device_token", GameConfig.DeviceToken },
                #if UNITY_IOS
                { "platform", 1 }
                #else
                { "platform", 2 }
                #endif
            };

            Service.ProcessData("pushNotification", "unregister_device", data, null);

			GameConfig.DeviceToken = String.Empty; 
		}
    }
}
