/*
 * Handles a maintenance trigger: a logged-in session is logged out, and otherwise the maintenance
 * view is opened once, with faster ticking.
 */
using UnityEngine;
using strange.extensions.command.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller
{
	public class TriggerMaintenanceCommand : Command
	{
		public TriggerMaintenanceCommand()
		{

		}

		[Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public SessionLoggedOutSignal LoggedOutSignal { get; set; }

		[Inject]
		public TickController TickController { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		public override void Execute()
		{
			if (DataStorage.IsLoggedIn) 
			{				
				LoggedOutSignal.Dispatch(true);
			}
			else 
			{
				var maintenanceView = this.ViewController.Get(typeof(MaintenanceView));
				// Returning here when the view already exists keeps repeated triggers from halving
				// the interval again.
				if (maintenanceView)
					return;
				
				// Every pass that reaches this line halves the interval, e.g. 60 becomes 30.
				this.TickController.TickIntervalInSeconds /= 2;
				this.TickController.StartTicking();
				
				var vo = new ChangeViewVo(typeof(MaintenanceView), new ViewParams(GetType()), null, false);
				this.ChangeViewSignal.Dispatch(vo);
			}
		}
	}
}
