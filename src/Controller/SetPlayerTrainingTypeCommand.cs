/*
 * Changes a player's training type through the "change_type" action. The string form of the type
 * serves both as the payload and as part of the lock key. OnResponse stores the response code on
 * the Vo, dispatches it and frees the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetPlayerTrainingTypeCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string LoadingId = "setPlayerTrainingType";
	
		//=========================================================================

		public SetPlayerTrainingTypeCommand()
		{
		}

		//-------------------------------------------------------------------------

		[Inject] public SetPlayerTrainingTypeResponseSignal ResponseSignal { get; set; }
		[Inject] public ViewController ViewController { get; set; }
		[Inject] public SetPlayerTrainingTypeVo Vo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
			// The string is computed once so the lock key and the payload use the same value.
			var type = Vo.PropsVo.TrainingTypeAsString();
			// The key is "setTrainingType_<type>/<player id>". Requests for the same player with
			// different types do not block each other.
			if (!StartExclusive(this, CreateHash(Vo.Player.Id, type)))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			Service.SetElement(
				"player",
				Entity.ExtractRowId(Vo.Player.Id),
				"change_type",
				new Dictionary<string, object> { { "type", type } },
				OnResponse
			);
		}

		//-------------------------------------------------------------------------
		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(LoadingId);

			Vo.SetResponse(responseVo.ServiceResponseCode);
			ResponseSignal.Dispatch(Vo);

			// The key is rebuilt from PropsVo, so it matches Execute's key only while the training
			// type in PropsVo is unchanged.
			EndExclusive(this, CreateHash(Vo.Player.Id, Vo.PropsVo.TrainingTypeAsString()));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string playerId, string type)
		{
			return string.Format("setTrainingType_{0}/{1}", type, playerId);
		}

	}
}
