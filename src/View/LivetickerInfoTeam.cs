/*
 * Shows each team's effort setting and energy at halftime from two info objects, with home values
 * at index 0 and away values at index 1. Effort is shown as a localized label, and energy as both
 * a percent label and a bar scaled to the parent width.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {
	
	public class LivetickerInfoTeam : AbstractView {

		#region INJECTION
		
		[Inject]
		public GameLoca Loca { get; set; }

		#endregion
		
		#region SERIALIZED_FIELD
		
		[SerializeField]
		private Image _imgEnergyBarAway;
		
		[SerializeField]
		private Image _imgEnergyBarHome;

		[SerializeField]
		private Text _txtEffortAway;
		
		[SerializeField]
		private Text _txtEffortHome;
		
		[SerializeField]
		private Text _txtEnergyAway;
		
		[SerializeField]
		private Text _txtEnergyHome;

		#endregion


		public void SetData(FluorineFx.ASObject[] infos) {
			object[] isStrategy = (object[])infos[0]["values"];
			object[] energy = (object[])infos[1]["values"];
			
			// The raw value is appended to "label_", so a value v looks up the key label_v.
			this._txtEffortHome.text = this.Loca.GetText("label_" + isStrategy[0]);
			this._txtEffortAway.text = this.Loca.GetText("label_" + isStrategy[1]);
			this._txtEnergyHome.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(energy[0]) } });
			this._txtEnergyAway.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(energy[1]) } });

			// The home bar's parent width sizes both bars. For example, energy 80 on a parent 300
			// wide gives a bar 240 wide.
			float parentWith = ((RectTransform)this._imgEnergyBarHome.transform.parent).rect.width;
			// Energy is converted to an int before dividing, so a fractional value is rounded to a
			// whole percent for the bar as well as the label.
			this._imgEnergyBarHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToInt32(energy[0]) / 100.0f));
			this._imgEnergyBarAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToInt32(energy[1]) / 100.0f));
		}
	}
}
