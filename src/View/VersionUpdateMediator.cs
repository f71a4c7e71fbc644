/*
 * Opens the store listing when the version update view asks, listening to OnOpenStorePage only
 * while registered.
 */
using ELVABEX.MVCS.Controller;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(VersionUpdateView))]
    public class VersionUpdateMediator : Mediator
    {
        [Inject]
        public VersionUpdateView View { get; set; }

        public override void OnRegister()
        {
            View.OnOpenStorePage.AddListener(OnOpenStorePage);
        }

        public override void OnRemove()
        {
            View.OnOpenStorePage.RemoveListener(OnOpenStorePage);
        }

        private void OnOpenStorePage()
        {
            // Application.OpenURL passes the store deep link to the platform to open.
            Application.OpenURL("market://details?id=com.example.sportsclient");
        }
    }
}
