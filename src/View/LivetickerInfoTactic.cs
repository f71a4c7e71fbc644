/*
 * Fills the halftime tactics panel for both teams from four info objects: tactic names, tactic
 * training percentages, offside flags and offside training percentages. Each object holds the home
 * value at index 0 and the away value at index 1. Tactic names pick a localized label and an icon
 * sprite. Percentages size progress bars as a fraction of one parent width. Home and away run the
 * same steps on separate widgets.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {
	
	public class LivetickerInfoTactic : AbstractView {

		#region INJECTION

		[Inject]
		public IAssetManager AssetManager { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		#endregion
		
		#region SERIALIZED_FIELD
		
		[SerializeField]
		private Image _imgOffsideCheckmarkAway;

		[SerializeField]
		private Image _imgOffsideCheckmarkHome;

		[SerializeField]
		private Image _imgOffsideTrainingProgressBarAway;

		[SerializeField]
		private Image _imgOffsideTrainingProgressBarHome;

		[SerializeField]
		private Image _imgTacticTrainingAway;

		[SerializeField]
		private Image _imgTacticTrainingHome;

		[SerializeField]
		private Image _imgTacticTrainingProgressBarAway;

		[SerializeField]
		private Image _imgTacticTrainingProgressBarHome;

		[SerializeField]
		private Text _txtOffsideTrainingPercentAway;

		[SerializeField]
		private Text _txtOffsideTrainingPercentHome;

		[SerializeField]
		private Text _txtTacticAway;

		[SerializeField]
		private Text _txtTacticHome;

		[SerializeField]
		private Text _txtTacticTrainingPercentAway;

		[SerializeField]
		private Text _txtTacticTrainingPercentHome;

		#endregion

		public void SetData(FluorineFx.ASObject[] infos) {
			object[] tactics = (object[])infos[0]["values"];
			string tacticHome = (string)tactics[0];
			string tacticAway = (string)tactics[1];
			
			object[] tacticTraining = (object[])infos[1]["values"];
			object[] offsideTraining = (object[])infos[2]["values"];
			object[] offsideTrainingPercent = (object[])infos[3]["values"];

			// The width of the away offside bar's parent sizes all four bars, so the layout
			// depends on every bar having a parent of that width.
			Rect parentRect = ((RectTransform)this._imgOffsideTrainingProgressBarAway.transform.parent).rect;
			float parentWith = parentRect.width;

			// A tactic name of "none" maps to label_notactic. Any other name n looks up label_n
			// here and the sprite tac_n below.
			this._txtTacticHome.text = this.Loca.GetText(tacticHome == "none" ? "label_notactic" : "label_" + tacticHome);
			
			if (tacticHome != "none") {
				this._imgTacticTrainingHome.enabled = true;
				this._imgTacticTrainingHome.sprite = this.AssetManager.GetSprite("tac_" + tacticHome);
				this._txtTacticTrainingPercentHome.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(tacticTraining[0]) } });
				// A training value of 40 gives a bar 0.4 of the parent width and the label for 40.
				// A value above 100 makes the bar wider than its parent.
				this._imgTacticTrainingProgressBarHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(tacticTraining[0]) / 100.0f));
			}
			else {
				// With no tactic, the icon is hidden while the bar is shown full and the label
				// reads 100 percent.
				this._imgTacticTrainingHome.enabled = false;
				this._txtTacticTrainingPercentHome.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() {{"percent", 100}});
				this._imgTacticTrainingProgressBarHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith);
			}
			

			this._txtTacticAway.text = this.Loca.GetText(tacticAway == "none" ? "label_notactic" : "label_" + tacticAway);
			
			if (tacticAway != "none") {
				this._imgTacticTrainingAway.enabled = true;
				// tactics[1] is the same string as tacticAway, so this follows the home naming
				// rule.
				this._imgTacticTrainingAway.sprite = this.AssetManager.GetSprite("tac_" + (string)tactics[1]);
				this._txtTacticTrainingPercentAway.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(tacticTraining[1]) } });
				this._imgTacticTrainingProgressBarAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(tacticTraining[1]) / 100.0f));
			}
			else {
				this._imgTacticTrainingAway.enabled = false;
				this._txtTacticTrainingPercentAway.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() {{"percent", 100}});
				this._imgTacticTrainingProgressBarAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith);
			}

			// An offside flag of 1 shows the checkmark together with the training bar and percent.
			// Any other value shows checkmark_off, a zero-width bar and blank text. The (int) cast
			// requires the value to be a boxed int.
			if ((int)offsideTraining[0] == 1) {
				this._imgOffsideCheckmarkHome.sprite = this.AssetManager.GetSprite("checkmark");
				this._imgOffsideTrainingProgressBarHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(offsideTrainingPercent[0]) / 100.0f));
				this._txtOffsideTrainingPercentHome.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(offsideTrainingPercent[0]) } });
			}
			else {
				this._imgOffsideCheckmarkHome.sprite = this.AssetManager.GetSprite("checkmark_off");
				this._imgOffsideTrainingProgressBarHome.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
				this._txtOffsideTrainingPercentHome.text = String.Empty;
			}

			// The away side follows the same rule using index 1 of both arrays.
			if ((int)offsideTraining[1] == 1) {
				this._imgOffsideCheckmarkAway.sprite = this.AssetManager.GetSprite("checkmark");
				this._imgOffsideTrainingProgressBarAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentWith * (Convert.ToSingle(offsideTrainingPercent[1]) / 100.0f));
				this._txtOffsideTrainingPercentAway.text = this.Loca.GetText("label_percent_value", new Dictionary<string, object>() { { "percent", Convert.ToInt32(offsideTrainingPercent[1]) } });
			}
			else {
				this._imgOffsideCheckmarkAway.sprite = this.AssetManager.GetSprite("checkmark_off");
				this._imgOffsideTrainingProgressBarAway.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
				this._txtOffsideTrainingPercentAway.text = String.Empty;
			}
		}
	}
}
