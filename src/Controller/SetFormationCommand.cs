/*
 * Sends a whole formation to the "setFormation" service. It covers club, match, card, tactics,
 * set-piece takers and sixteen player slots. Execute locks on the club and match pair and builds a
 * flat payload in which each missing id becomes 0. OnResponse searches a "result" entity for a
 * "formation_base" value and broadcasts the parsed formation through ChangedSignal. For a client
 * exception or a service failure it shows an error popup instead. On every path it then hides the
 * loading indicator, dispatches SetFormationResponseSignal with the formation or null, and frees
 * the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetFormationCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string RequestContext = "setFormation";

		//=========================================================================

		public SetFormationCommand()
		{
		}

		//-------------------------------------------------------------------------
		[Inject]
		public FormationEntityChangedSignal ChangedSignal { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public SetFormationResponseSignal SetFormationResponseSignal { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public SetFormationVo RequestVo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
			// Club "c1" and match "m2" give "c1/m2", which the base class turns into
			// "SetFormationCommand/c1/m2". A second save for the same club and match stops here
			// while the first is pending; saves for other matches still run.
			if (!StartExclusive(this, CreateHash(RequestVo.ClubId, RequestVo.MatchId)))
			{
				return;
			}

			ViewController.ShowLoading(RequestContext);

			// Each id field falls back to 0 when it is null, so the server gets a number for every
			// slot. PlayerIds is read at indexes 0 through 15, so it must hold at least sixteen
			// entries.
			var data = new Dictionary<string, object>
			{
				{ "club_id", RequestVo.ClubId != null ? Entity.ExtractRowId(RequestVo.ClubId) : 0 },
                { "match_id", RequestVo.MatchId != null ? Entity.ExtractRowId(RequestVo.MatchId) : 0 },
				{ "card_id", RequestVo.CardId != null ? Entity.ExtractRowId(RequestVo.CardId) : 0 },
                { "formation_type_id", RequestVo.FormationTypeId },
				{ "marking", RequestVo.Marking },
				{ "engagement", RequestVo.Engagement },
				{ "tactic", RequestVo.Tactic },
				{ "offside_trap", RequestVo.OffsideTrap },
				{ "captain", RequestVo.Captain != null ? Entity.ExtractRowId(RequestVo.Captain) : 0 },
				{ "corner", RequestVo.Corner != null ? Entity.ExtractRowId(RequestVo.Corner) : 0 },
				{ "penalty", RequestVo.Penalty != null ? Entity.ExtractRowId(RequestVo.Penalty) : 0 },
                { "freekick", RequestVo.Freekick != null ? Entity.ExtractRowId(RequestVo.Freekick) : 0 },
                { "player1_id", RequestVo.PlayerIds[0] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[0]) : 0 },
                { "player2_id", RequestVo.PlayerIds[1] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[1]) : 0 },
                { "player3_id", RequestVo.PlayerIds[2] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[2]) : 0 },
                { "player4_id", RequestVo.PlayerIds[3] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[3]) : 0 },
                { "player5_id", RequestVo.PlayerIds[4] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[4]) : 0 },
                { "player6_id", RequestVo.PlayerIds[5] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[5]) : 0 },
                { "player7_id", RequestVo.PlayerIds[6] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[6]) : 0 },
                { "player8_id", RequestVo.PlayerIds[7] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[7]) : 0 },
                { "player9_id", RequestVo.PlayerIds[8] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[8]) : 0 },
                { "player10_id", RequestVo.PlayerIds[9] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[9]) : 0 },
                { "player11_id", RequestVo.PlayerIds[10] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[10]) : 0 },
                { "player12_id", RequestVo.PlayerIds[11] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[11]) : 0 },
                { "player13_id", RequestVo.PlayerIds[12] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[12]) : 0 },
                { "player14_id", RequestVo.PlayerIds[13] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[13]) : 0 },
                { "player15_id", RequestVo.PlayerIds[14] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[14]) : 0 },
                { "player16_id", RequestVo.PlayerIds[15] != null ? Entity.ExtractRowId(RequestVo.PlayerIds[15]) : 0 }
            };
            // Only the first preset id is sent, under slot key 0, so a non-null PresetIds needs at
            // least one entry.
            if (RequestVo.PresetIds != null)
			{
				data["preset_slots_ids"] = new Dictionary<int, int> { { 0, RequestVo.PresetIds[0] } };
            }

            // The action name is empty; the context string alone names the service.
            Service.ProcessData(RequestContext, string.Empty, data, OnResponse);
		}

		//-------------------------------------------------------------------------

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			FormationEntity formation = null;

			// The success branch needs an Ok code and at least one entity.
			if (responseVo.ServiceResponseCode == ServiceResponseCode.Ok && responseVo.Entities != null && responseVo.Entities.Count > 0)
			{
                if (responseVo.Entities[0].Type == "result")
                {
                    Entity entity = responseVo.Entities[0];

                    // Each value in the result entity is cast to a dictionary and wrapped as a
                    // "values" entity, so a value of any other type makes the cast throw.
                    foreach (var pair in entity)
                    {
                        var item = new Entity(
                            "values",
                            (Dictionary<string, object>)pair.Value
                        );

                        foreach (var element in item.Keys)
                        {
                            // Keys are matched by substring. If several keys contain
                            // "formation_base", the last one visited wins.
                            if (element.Contains("formation_base"))
                            {
                                formation = new FormationEntity(item[element] as FluorineFx.ASObject);
                            }
                        }
                    }
                }

                if (formation != null)
                {
                    ChangedSignal.Dispatch(
                        new FormationEntityChangedVo(formation)
                    );
                }
            }
			else if ((responseVo.Entities.Count > 0 ) && (responseVo.Entities[0].Type == "exception_showclient"))
			{
				// This branch runs when the success test fails and the first entity is a
				// client-facing exception.
				ShowClientException exception       = new ShowClientException(responseVo.Entities[0]);
				var                 message          = Loca.GetText(exception.Code);
				// A translation equal to the code itself is taken to mean that no text exists for
				// the code. In that case the server's full message is used when it is present.
				if((message == exception.Code) && (!string.IsNullOrEmpty(exception.ErrorMessageFull)))
					message = exception.ErrorMessageFull;
				ShowPopupSignal.Dispatch(new ShowPopupVo()
                {
					Header    = !string.IsNullOrEmpty(exception.ErrorHeader) ? exception.ErrorHeader : Loca.GetText("label_error_caps"),
					IsWarning = false, 
					Message   = message
			    });
            }
            else if (responseVo.ServiceResponseCode == ServiceResponseCode.ServiceFailure)
            {
                // A service failure without a client exception gets the generic localized error
                // text.
                ShowPopupSignal.Dispatch(new ShowPopupVo()
                {
                    Header = Loca.GetText("label_error_caps"),
                    IsWarning = false,
                    Message = Loca.GetText("text_error_general")
                });
            }

            // These steps run on every path, so listeners receive null whenever no formation was
            // parsed.
            ViewController.StopLoading(RequestContext);
            SetFormationResponseSignal.Dispatch(formation);
            // The key is rebuilt from RequestVo in the same way as in Execute, so it matches the
            // key taken there.
            EndExclusive(this, CreateHash(RequestVo.ClubId, RequestVo.MatchId));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string clubId, string matchId)
		{
			return string.Format("{0}/{1}", clubId, matchId);
		}

	}
}
