/*
 * Shows how full the arena is as a fill ratio on a progress bar and as a whole-number percent
 * label.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {

	public class LivetickerInfoArenaCapacity : AbstractView {

		#region INJECTION
		
		[Inject]
		public GameLoca Loca { get; set; }
		
		#endregion

		[SerializeField]
		private ProgressBar _progBarCapacity;

		[SerializeField]
		private Text _txtCapacityPercent;

		public void SetData(Dictionary<string, object> infos) {
			// Divides info2 by info3 and clamps the result to 0..1. For example, 4500 / 6000 gives
			// 0.75, a bar at 0.75 and the label 75, while any info2 above info3 shows as 100.
			float capPercent = Mathf.Clamp(Convert.ToSingle(infos["info2"]) / Convert.ToSingle(infos["info3"]), 0.0f, 1.0f);

			this._progBarCapacity.SetProgress(capPercent);
			this._txtCapacityPercent.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", (int)(capPercent * 100) } });
		}

	}

}
