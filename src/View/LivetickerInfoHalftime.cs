/*
 * Fills the halftime statistics panel from four server info objects, in the order possession,
 * successful passes, successful duels and strength. In each object's "values" array, the home
 * figure is at index 0 and the away figure at index 1. Each text field shows one figure as it is.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {

	public class LivetickerInfoHalftime : AbstractView {
		
		#region INJECTION
		
		[Inject]
		public GameLoca Loca { get; set; }

		#endregion

		#region SERIALIZED_FIELD
		
		[SerializeField]
		private Text _txtPossessionAway;

		[SerializeField]
		private Text _txtPossessionHome;

		[SerializeField]
		private Text _txtStrengthAway;

		[SerializeField]
		private Text _txtStrengthHome;

		[SerializeField]
		private Text _txtSuccessDuelsAway;

		[SerializeField]
		private Text _txtSuccessDuelsHome;

		[SerializeField]
		private Text _txtSuccessPassesAway;

		[SerializeField]
		private Text _txtSuccessPassesHome;
		
		#endregion

		public void SetData(FluorineFx.ASObject[] infos) {
			object[] possession = (object[])infos[0]["values"];
			object[]successPasses = (object[])infos[1]["values"];
			object[] successDuels = (object[])infos[2]["values"];
			object[] strength = (object[])infos[3]["values"];
			
			// Values are shown exactly as Convert.ToString renders them, with no percent sign,
			// rounding or localization, so any formatting has to come from the data itself.
			this._txtPossessionHome.text = Convert.ToString(possession[0]);
			this._txtPossessionAway.text = Convert.ToString(possession[1]);
			
			this._txtSuccessPassesHome.text = Convert.ToString(successPasses[0]);
			this._txtSuccessPassesAway.text = Convert.ToString(successPasses[1]);
			
			this._txtSuccessDuelsHome.text = Convert.ToString(successDuels[0]);
			this._txtSuccessDuelsAway.text = Convert.ToString(successDuels[1]);
			
			this._txtStrengthHome.text = Convert.ToString(strength[0]);
			this._txtStrengthAway.text = Convert.ToString(strength[1]);
		}

	}

}
