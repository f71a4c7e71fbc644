/*
 * Shows each team's endurance at halftime as a percent label and a bar. It reads home at index 0
 * and away at index 1 of the first info object's "values".
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {
	
	public class LivetickerInfoTeamEndurance : AbstractView {

		#region INJECTION
		
		[Inject]
		public GameLoca Loca { get; set; }

		#endregion
		
		#region SERIALIZED_FIELD

		[SerializeField]
		private Image _imgBarEnduranceAway;

		[SerializeField]
		private Image _imgBarEnduranceHome;

		[SerializeField]
		private Text _txtEndurancePercentAway;

		[SerializeField]
		private Text _txtEndurancePercentHome;

		#endregion

		public void SetData(FluorineFx.ASObject[] infos) {
			object[] endurance = (object[])infos[0]["values"];
			
			// The labels use Convert.ToInt32, which rounds, while the bars below use
			// Convert.ToSingle. So 72.6 shows as 73 but fills 0.726 of the width.
			this._txtEndurancePercentAway.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(endurance[1]) } });
			this._txtEndurancePercentHome.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(endurance[0]) } });
			
			// The away bar's parent width sizes both bars.
			float parentWith = ((RectTransform)this._imgBarEnduranceAway.transform.parent).rect.width;
			this._imgBarEnduranceAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(endurance[1]) / 100.0f));
			this._imgBarEnduranceHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(endurance[0]) / 100.0f));
		}
	}
}
