/*
 * Activates a club account on the server: it shows a loading indicator, sends an activate request
 * for the row id taken from the injected id, and dispatches a logout without relogin right away.
 * The response handler then switches to the login view, stops loading and ends the exclusive run.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
	public class ActivateAccountClubCommand : RemoteCommand
	{
		const string LoadingId = "activateAccount";

		[Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }

		[Inject]
		public SessionLoggedOutSignal LogoutSignal { get; set; }

		[Inject]
		public ActivateAccountClubVo RequestVo { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }


		public ActivateAccountClubCommand()
		{}

		public override void Execute()
		{
			// When StartExclusive returns false, nothing is sent and no loading indicator is
			// shown.
			if (StartExclusive(this, RequestVo.Id))
			{
				ViewController.ShowLoading(LoadingId);

				Service.SetElement( "account_club", Entity.ExtractRowId(RequestVo.Id), 
					"activate", null, OnResponse);

				LogoutSignal.Dispatch(false);
			}
		}

		void OnResponse(EntitiesResponseVo vo)
		{
			ChangeViewSignal.Dispatch( new ChangeViewVo(typeof(LoginView), new ViewParams(GetType())) );
			ViewController.StopLoading(LoadingId);
			EndExclusive(this, RequestVo.Id);
		}
	}
}
