/*
 * Shows a player's condition: the injury or doping status line, the form, freshness and stamina
 * bars, and yellow/red card icons for league, cup and masters. It also lets the player pick
 * condition cards. SetData copies the player into a PlayerPropsVo and fills every widget from it.
 * When the base card-button class asks for a preview, the matching Show*Preview method either
 * writes green projected values into the stat texts or changes the props copy and redraws the
 * injury line. ResetCardPreview reloads the copy from the player and redraws the injury line and
 * the stats.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine.Serialization;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


namespace ELVABEX.MVCS.View {
	public class PlayerDetailStateSheet : ViewWidgetWithCardButtons {

		[SerializeField, FormerlySerializedAs("ImgCardCup")]
		private Image _imgCardCup = null;
		[SerializeField, FormerlySerializedAs("ImgCardLeague")]
		private Image _imgCardLeague = null;
		[SerializeField, FormerlySerializedAs("ImgCardMasters")]
		private Image _imgCardMasters = null;
		[SerializeField, FormerlySerializedAs("ImgInjury")]
		private Image _imgInjury = null;
		private IPlayerCardEntity _player = null;
		/// <summary>
		/// Working copy of the player's condition that SetInjury and SetProps read; the injury
		/// preview writes into it, while _player keeps the real values that previews and
		/// plausibility checks start from.
		/// </summary>
		private PlayerPropsVo _playerPropsVo = null;
		[SerializeField, FormerlySerializedAs("ProgressForm")]
		private Progressbar3D _progressForm = null;
		[SerializeField, FormerlySerializedAs("ProgressFreshness")]
		private Progressbar3D _progressFreshness = null;
		[SerializeField, FormerlySerializedAs("ProgressStamina")]
		private Progressbar3D _progressStamina = null;
		[SerializeField, FormerlySerializedAs("TxtDiffForm")]
		private Text _txtDiffForm = null;
        [SerializeField, FormerlySerializedAs("TxtDiffFreshness")]
		private Text _txtDiffFreshness = null;
        [SerializeField, FormerlySerializedAs("TxtDiffStamina")]
		private Text _txtDiffStamina = null;
        [SerializeField, FormerlySerializedAs("TxtFormValue")]
		private Text _txtFormValue = null;
        [SerializeField, FormerlySerializedAs("TxtFreshnessValue")]
		private Text _txtFreshnessValue = null;
		[SerializeField, FormerlySerializedAs("TxtInjury")]
		private Text _txtInjury = null;
        [SerializeField, FormerlySerializedAs("TxtStaminaValue")]
		private Text _txtStaminaValue = null;


		[Inject] 
		public IAssetManager AssetManager { get; set; }

		[Inject] 
		public GameConversion Conversion { get; set; }

		[Inject] 
		public GameTime GameTime { get; set; }

		[Inject] 
		public GameLoca Loca { get; set; }


		/// <summary>
		/// The props copy must be refreshed before SetInjury and SetProps, since both read it; the
		/// copy is created once and then reused through SetPlayer.
		/// </summary>
		public void SetData(IPlayerCardEntity player) {
			_player = player;
			if (_playerPropsVo == null) {
				_playerPropsVo = new PlayerPropsVo(_player);
			} else {
				_playerPropsVo.SetPlayer(_player);
			}
			SetInjury();
			SetProps();
			SetCardSelector ();
			SetPenaltyCards ();
		}

		/// <summary>
		/// Returns the days left until DopedStamp, not the days passed. A stamp 2.5 days ahead
		/// gives 3 in preview (ceiling) and 2 otherwise (floor), so a stamp set just now to N days
		/// ahead still reads as N after the clock has moved.
		/// </summary>
		public int GetDopedDays(PlayerPropsVo propVo, bool isPreview = false) {
			float passedDays = (float)(propVo.DopedStamp - GameTime.GetTime()).TotalDays;
			return isPreview ? Mathf.CeilToInt(passedDays) : Mathf.FloorToInt(passedDays);
		}
		
		private void SetInjury(bool longText = false) {
			ConfigPlayerEntity configPlayer = DataStorage.Get<ConfigPlayerEntity>();
			RectTransform injTransform = (RectTransform)_imgInjury.transform;
            RectTransform txtInjTransform = (RectTransform)_txtInjury.transform;
            // A doping preview passes longText, which narrows the text box from 752 to 620 units.
            txtInjTransform.sizeDelta = new Vector2((longText ? 620f : 752f), txtInjTransform.rect.height);
			bool showIcon =
				(configPlayer.IsInjured(_playerPropsVo.InjuryDays) || configPlayer.IsBruised(_playerPropsVo.InjuryDays) ||
				_playerPropsVo.Doped);
			_imgInjury.enabled = showIcon;
			// When the icon is visible, the text starts 20 units to the right of the icon's right
			// edge; otherwise it takes the icon's x position.
			Single injTextPosX = showIcon ? injTransform.anchoredPosition.x + injTransform.rect.width + 20f : injTransform.anchoredPosition.x;
		    // The props copy differs from the player only while ShowInjuryPreview has changed it,
		    // so this detects a preview.
		    bool isPreview = _playerPropsVo.InjuryDays != _player.InjuryDays;
		    int dopedDays = GetDopedDays(_playerPropsVo, isPreview);
		    // While doped, the days shown are the injury days minus the doped days, clamped to [0,
		    // InjuryDays]. Example: 5 injury days and 2 doped days give days 3; 7 doped days give
		    // days 0, and the next check caps doped_days at 5.
		    int playerDays = _playerPropsVo.Doped ? Mathf.Clamp(_playerPropsVo.InjuryDays - dopedDays, 0, _playerPropsVo.InjuryDays) : _playerPropsVo.InjuryDays;
	        if (dopedDays > _playerPropsVo.InjuryDays) {
	            dopedDays = _playerPropsVo.InjuryDays;
	        }
            string daysColor = ColorUtility.ToHtmlStringRGB(ViewGlobals.ColorGreen);
		    Dictionary<string, object> subs = new Dictionary<string, object>();
            // In a preview both numbers are wrapped in rich-text colour tags so the projected
            // values show green.
            if (isPreview) {
                subs.Add("doped_days", string.Format("<color=\"#{0}\">{1}</color>", daysColor, dopedDays));
		        subs.Add("days", string.Format("<color=\"#{0}\">{1}</color>", daysColor, playerDays));
		    } else {
                subs.Add("doped_days", dopedDays);
                subs.Add("days", playerDays);
            }
			txtInjTransform.anchoredPosition = new Vector2(injTextPosX, txtInjTransform.anchoredPosition.y);
		    // Doping takes priority over injury, and injury over bruise; the healthy branch clears
		    // the sprite, and showIcon has already hidden the image.
		    if (_playerPropsVo.Doped) {
				_imgInjury.sprite = AssetManager.GetSprite("player_state_vitamin_shot");
                _txtInjury.text = Loca.GetText("text_player_doped_detail_short", subs);
			} else if (configPlayer.IsInjured(_playerPropsVo.InjuryDays)) {
                _imgInjury.sprite = AssetManager.GetSprite("player_state_injured");
                _txtInjury.text = Loca.GetText("text_player_injured_detail_short", subs);
			} else if (configPlayer.IsBruised(_playerPropsVo.InjuryDays)) {
				_imgInjury.sprite = AssetManager.GetSprite("player_state_hurt");
                _txtInjury.text = Loca.GetText("text_player_bruised_detail_short", subs);
            } else {
				_imgInjury.sprite = null;
                _txtInjury.text = isPreview
					? string.Format("<color=\"#{0}\">{1}</color>", daysColor, Loca.GetText("label_healthy"))
					: Loca.GetText("label_healthy");
			}
		}

		/// <summary>
		/// Writes the rounded props into the bars and value texts, resets the colour to white and
		/// clears the diff texts, which removes any stat preview. Only form shows a tendency.
		/// </summary>
		private void SetProps() {
			_progressForm.Current = Mathf.Round(_playerPropsVo.PropForm);
			_progressForm.TendencyValue = _playerPropsVo.FormTendency;
			_progressForm.Tendency = true;
			_progressForm.Calculate();
            _txtFormValue.text = Conversion.NumToString(Mathf.RoundToInt(_playerPropsVo.PropForm), 0);
            _txtFormValue.color = ViewGlobals.ColorWhite;
            _txtDiffForm.text = null;

			_progressFreshness.Current = Mathf.Round(_playerPropsVo.PropFreshness);
			_progressFreshness.Calculate();
            _txtFreshnessValue.text = Conversion.NumToString(Mathf.RoundToInt(_playerPropsVo.PropFreshness), 0);
            _txtFreshnessValue.color = ViewGlobals.ColorWhite;
            _txtDiffFreshness.text = null;

			_progressStamina.Current = Mathf.Round(_playerPropsVo.PropStamina);			
			_progressStamina.Calculate();
            _txtStaminaValue.text = Conversion.NumToString(Mathf.RoundToInt(_playerPropsVo.PropStamina), 0);
            _txtStaminaValue.color = ViewGlobals.ColorWhite;
            _txtDiffStamina.text = null;
		}

	    /// <summary>
	    /// Any red card shows red. Reaching yellowRedCount yellows also shows red. Two or more
	    /// yellows below that count show a double yellow, one shows a single yellow, and none hides
	    /// the image. With a count of 2, two yellows already show red, so double yellow never
	    /// appears.
	    /// </summary>
	    private void SetPenaltyImage(Image imgPenalty, int yellowCurrent, int redCurrent, int yellowRedCount = 3) {
	        imgPenalty.enabled = true;
            if (redCurrent > 0) {
                imgPenalty.sprite = AssetManager.GetSprite("player_state_card_red");
            } else {
                if (yellowCurrent > 0) {
                    if (yellowCurrent < yellowRedCount) {
                        imgPenalty.sprite = yellowCurrent > 1
                            ? AssetManager.GetSprite("player_state_card_yellow_yellow")
                            : AssetManager.GetSprite("player_state_card_yellow");
                    } else {
                        imgPenalty.sprite = AssetManager.GetSprite("player_state_card_red");
                    }
                } else {
                    imgPenalty.enabled = false;
                }
	        }
	    }

        /// <summary>
        /// League cards turn red at three yellows; cup and masters cards turn red at two.
        /// </summary>
        private void SetPenaltyCards() {
            SetPenaltyImage(_imgCardLeague, _player.YellowCardsActual, _player.RedCardsActual);
            SetPenaltyImage(_imgCardCup, _player.YellowCardsActualCup, _player.RedCardsActualCup, 2);
            SetPenaltyImage(_imgCardMasters, _player.YellowCardsActualIm, _player.RedCardsActualIm, 2);
	    }
	
		/// <summary>
		/// Only "condition" cards with a known subcategory can be plausible; injury cards get a
		/// separate check.
		/// </summary>
		protected override bool CheckCardPlausibility(CardEntity card) {
			if (card.Context != "condition") {
				return false;
			}
			switch (card.SubCategory) {
				case "injury":
					return CheckForInjuryCard(card);
				case "form":
					// Values are rounded first, so a form of 99.6 counts as full; form cards still
					// apply while the form tendency is negative.
					return Math.Round(_player.PropForm) < 100 || _player.FormTendency < 0;
				case "stamina":
					return Math.Round(_player.PropStamina) < 100;
				case "freshness":
					return Math.Round(_player.PropFreshness) < 100;
				default:
					return false;
			}
		}

		protected override void ShowCardValuesAsPreview(CardEntity card) {
			switch (card.SubCategory) {
				case "injury":
					ShowInjuryPreview(card);
					break;
				case "form":
					ShowFormPreview(card);
					break;
				case "stamina":
					ShowStaminaPreview(card);
					break;
				case "freshness":
					ShowFreshnessPreview(card);
					break;
			}
		}

		private void ShowFormPreview(CardEntity card) {
			SetPreviewValuesToText(card, _player.PropForm, _txtFormValue, _txtDiffForm);
		}

		private void ShowFreshnessPreview(CardEntity card) {
			SetPreviewValuesToText(card, _player.PropFreshness, _txtFreshnessValue, _txtDiffFreshness);
		}

	    private void ShowStaminaPreview(CardEntity card) {
			SetPreviewValuesToText(card, _player.PropStamina, _txtStaminaValue, _txtDiffStamina);
		}

	    /// <summary>
	    /// Projects the stat from the real player value, not from the props copy.
	    /// </summary>
	    private void SetPreviewValuesToText(CardEntity card, float playerPropValue, Text txtValue, Text txtDiff) {
		    if (card == null || txtValue == null || txtDiff == null) {
			    return;
		    }
			// The result stays between the current value and 100. Example: 92 plus a threshold of
			// 15 gives 100 and "+8"; a negative threshold gives "+0".
			float newValue = Mathf.Clamp(playerPropValue + card.TriggerThreshold, playerPropValue, 100f);
			txtValue.text = Conversion.NumToString(Mathf.RoundToInt(newValue), 0);
			txtValue.color = ViewGlobals.ColorGreen;
			txtDiff.text = string.Format("+{0}", Mathf.RoundToInt(newValue - playerPropValue));
		}

		/// <summary>
		/// Applies only to injured or bruised players. "reduce_injury" needs an injury and
		/// "remove_bruised" needs a bruise, and neither is allowed while the player is already
		/// doped. Other card names pass.
		/// </summary>
		private bool CheckForInjuryCard(CardEntity card) {
            ConfigPlayerEntity configPlayer = DataStorage.Get<ConfigPlayerEntity>();
			if (!configPlayer.IsInjured(_player.InjuryDays) && !configPlayer.IsBruised(_player.InjuryDays)) {
				return false;
			}
			if (!configPlayer.IsInjured(_player.InjuryDays) && card.Name == "reduce_injury") {
				return false;
			}
            if (!configPlayer.IsBruised(_player.InjuryDays) && card.Name == "remove_bruised") {
				return false;
			}
		    switch (card.Name) {
		        case "reduce_injury":
                case "remove_bruised":
                    return !_player.Doped;
		    }
		    return true;
		}

		/// <summary>
		/// Changes only the props copy, then redraws the injury line. "instant_heal" clears both
		/// injury and doping. "remove_bruised" starts doping for TriggerThreshold days and cuts the
		/// injury days by the same amount. Other cards only cut the injury days, never below 0.
		/// </summary>
		private void ShowInjuryPreview(CardEntity card) {
			bool isDoping = false;
            switch (card.Name) {
				case "instant_heal":
					_playerPropsVo.Doped = false;
					_playerPropsVo.InjuryDays = 0;
					break;
				case "remove_bruised":
					_playerPropsVo.Doped = true;
					_playerPropsVo.DopedStamp = GameTime.GetTime().AddDays(card.TriggerThreshold);
					_playerPropsVo.InjuryDays = Mathf.Clamp(_player.InjuryDays - card.TriggerThreshold, 0, _player.InjuryDays);
					isDoping = true;
					break;
				default:
					_playerPropsVo.InjuryDays = Mathf.Clamp(_player.InjuryDays - card.TriggerThreshold, 0, _player.InjuryDays);
					break;
			}
			SetInjury(isDoping);
		}

		/// <summary>
		/// The base setup runs first. Without a select button nothing else is done.
		/// </summary>
		protected override void SetCardSelector() {
            base.SetCardSelector();
            if (CardSelectButton == null) {
                return;
            }
			SetViewCardContext("player", "condition");
			List<CardInCooldownVo> cooldowns = _player.CardsInCooldown;
			if (cooldowns.Count < 1) {
				CardSelectButton.Enable();
				return;
			}
			// Any cooldown in the "condition" context disables the button, and the loop stops at
			// the first one. If none is found, the button is enabled.
			foreach (CardInCooldownVo cooldown in cooldowns) {
				if (cooldown.Context != "condition") {
					continue;
				}
				CardSelectButton.Disable();
				return;
			}
			CardSelectButton.Enable();
        }
        
        /// <summary>
        /// Reloading the copy from _player undoes changes made by ShowInjuryPreview; SetProps
        /// clears the green stat previews.
        /// </summary>
        protected override void ResetCardPreview() {
            base.ResetCardPreview();
			_playerPropsVo.SetPlayer(_player);
			SetInjury();
			SetProps();
		}

	}

}
