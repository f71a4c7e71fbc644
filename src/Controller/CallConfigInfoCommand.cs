/*
 * Loads startup configuration through three chained requests before login. Execute shows the
 * preloader and asks for gateway info. OnGatewayReceived sets the gateway URL and asks for config
 * info. OnInfoReceived stores it, sets the media host and a default language, then asks for
 * translations, which OnTranslationReceived stores and announces. Every path ends in Complete,
 * which stops loading, fires the login request with the injected LoginVo and ends the exclusive
 * run.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
	[FiredBy(typeof(ConfigInfoRequestSignal), false)]
	public class CallConfigInfoCommand : RemoteCommand
	{
		const string RequestContext = "configInfo";

		[Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public IConfig GameConfig { get; set; }

		[Inject]
		public IPlayerPreferences PlayerPreferences { get; set; }

		[Inject]
		public TranslationEntityChangedSignal TranslationEntityChangedSignal { get; set; }

		[Inject]
		public LoginVo RequestVo { get; set; }

		[Inject]
		public LoginRequestSignal LoginRequestSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }


		public CallConfigInfoCommand()
		{}

		public override void Execute()
		{
			if (StartExclusive(this, RequestContext))
			{
				ViewController.ShowLoading(RequestContext);
				ChangeViewSignal.Dispatch( new ChangeViewVo(typeof(PreloaderView), new ViewParams(GetType())) );
				Service.GetInfo("gateway", string.Empty, OnGatewayReceived);
			}
		}

		void OnGatewayReceived(EntitiesResponseVo vo)
		{
			if(vo.Entities.Count > 0) {
				// Requires the first entity to be the gateway config type; only that first entity
				// is read.
				Precondition.Check( "v_config_gateway" == vo.Entities[0].Type );
				ConfigGatewayEntity configGateway = new ConfigGatewayEntity(vo.Entities[0]);

				GameConfig.GatewayUrl = configGateway.GameUrl;

				Service.GetInfo(RequestContext, string.Empty, OnInfoReceived);
			}
			else {
				// An empty gateway response skips the rest of the chain. Login is still requested,
				// and the login view is shown only when the server did not report maintenance
				// mode.
				Complete();

				if (vo.ServiceResponseCode != ServiceResponseCode.MaintenanceMode)
					ChangeViewSignal.Dispatch( new ChangeViewVo(typeof(LoginView), new ViewParams(GetType())) );
			}
		}

		void OnInfoReceived(EntitiesResponseVo vo)
		{
			if(vo.Entities.Count > 0) {
				Precondition.Check( "v_config_info" == vo.Entities[0].Type );
				ConfigInfoEntity configInfo = new ConfigInfoEntity(vo.Entities[0]);

				DataStorage.AddOrUpdate(configInfo);

				GameConfig.MediaHost = configInfo.MediaHost;
				// A stored language choice wins; the server's language code is only used when none
				// is set yet.
				if (string.IsNullOrEmpty(PlayerPreferences.LanguageCode)) {
				    PlayerPreferences.LanguageCode = configInfo.LanguageCode;
				}

				this.Service.GetTranslation(PlayerPreferences.LanguageCode, OnTranslationReceived);
			}
			else {
				Complete();

				if (vo.ServiceResponseCode != ServiceResponseCode.MaintenanceMode)
					ChangeViewSignal.Dispatch( new ChangeViewVo(typeof(LoginView), new ViewParams(GetType())) );
			}
		}

		private void OnTranslationReceived(EntitiesResponseVo vo)
		{
			// A missing or wrongly typed translation is not treated as a failure, and Complete
			// runs either way.
			if(vo.Entities.Count > 0 && vo.Entities[0].Type == "translation") {
				var translation = new TranslationEntity(vo.Entities[0]);
				DataStorage.AddOrUpdate(translation);
				TranslationEntityChangedSignal.Dispatch(new TranslationEntityChangedVo(translation));
			}

			Complete();
		}

		void Complete()
		{
			ViewController.StopLoading(RequestContext);
			LoginRequestSignal.Dispatch(RequestVo);
			EndExclusive(this, RequestContext);
		}
	}
}
