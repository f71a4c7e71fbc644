/*
 * Shows a level-up event's unlocked features and its first bonus reward, and reports when its
 * height changes. SetData lays the unlock items out top-down under the unlocks panel and sizes
 * that panel's layout element to fit. It then sets the bonus panel from the reward type, forces a
 * canvas update and dispatches OnHeightChange. Unlock items are pooled in _unlockItems and reused
 * by index across calls. Reset detaches the pooled items and hides the bonus panel before new data
 * arrives.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{

    public class UserEventLevelUp : ViewWidget
    {
        [Inject] public IAssetManager AssetManager { get; set; }
        [Inject] public GameConversion Conversion { get; set; }
        [Inject] public IDataStorage DataStorage { get; set; }
        [Inject] public GameLoca Loca { get; set; }
        [Inject] public ViewController ViewController { get; set; }

        /// <summary>
        /// Dispatched at the end of SetData, after the canvas has been rebuilt, so listeners read
        /// the new layout size.
        /// </summary>
        public Signal OnHeightChange = new Signal();

        [SerializeField] private Image _imgBonusRewardIcon;
        [SerializeField] private RectTransform _pnlLevelUpBonus;
        [SerializeField] private RectTransform _pnlUnlocks;
        /// <summary>
        /// Loaded from Resources in Awake unless it was already set.
        /// </summary>
        private GameObject _prefabUnlockItem;
        [SerializeField] private Text _txtBonusReward;
        [SerializeField] private Text _txtUnlocks;
        /// <summary>
        /// Pool of created unlock items, reused by list index on each SetData call.
        /// </summary>
        private List<UserEventLevelUpUnlockItem> _unlockItems;


        protected override void Awake()
        {
            base.Awake();
            if (_prefabUnlockItem == null)
            {
                _prefabUnlockItem = Resources.Load<GameObject>("Prefabs/UserEventLevelUpUnlockItem");
            }
            if (_unlockItems == null)
            {
                _unlockItems = new List<UserEventLevelUpUnlockItem>();
            }
        }

        protected override void OnDestroy()
        {
            // Reset detaches these items from the hierarchy, so destroying this view would not
            // take them with it; they are destroyed here one by one.
            foreach (UserEventLevelUpUnlockItem item in _unlockItems)
            {
                Destroy(item.gameObject);
            }
            base.OnDestroy();
        }

        public void SetData(ClubUserEventEntity userEvent, List<CareerFeatureEntity> careerFeatures)
        {
            // The unlocks header shows when there are features or when a rewards array exists at
            // all, even an empty one.
            _txtUnlocks.enabled = careerFeatures.Count > 0 || userEvent.Rewards != null;
            if (careerFeatures.Count > 0)
            {
                // y starts 20 units below the panel top and moves down by each item's height. For
                // example, with two shown items of height 50, y goes -20, -70, -120, and the
                // panel's preferred height becomes 140.
                float y = -20;
                for (int i = 0; i < careerFeatures.Count; i++)
                {
                    var careerFeature = careerFeatures[i];
                    // Features of category "normal" get no row. The pool is still indexed by i, so
                    // a skipped index leaves that pooled item as it was.
                    if (careerFeature.Category == "normal") continue;
                    UserEventLevelUpUnlockItem item;
                    if (i < _unlockItems.Count)
                    {
                        item = _unlockItems[i];
                    }
                    else
                    {
                        item = Instantiate(_prefabUnlockItem).GetComponent<UserEventLevelUpUnlockItem>();
                        ViewController.AddToContext(item);
                        _unlockItems.Add(item);
                    }
                    // Reparenting is needed on every call because Reset detaches pooled items.
                    item.RectTransform.SetParent(_pnlUnlocks, false);
                    item.RectTransform.anchoredPosition = new Vector2(0, y);
                    item.SetData(careerFeature);
                    y -= item.RectTransform.rect.height;
                }
                // Adds a bottom margin of 20 to match the top offset. If every feature is skipped,
                // the height is 40.
                _pnlUnlocks.GetComponent<LayoutElement>().preferredHeight = -y + 20;
            }
            else
            {
                _pnlUnlocks.GetComponent<LayoutElement>().preferredHeight = 0;
            }

            if (userEvent.Rewards != null && userEvent.Rewards.Length > 0)
            {
                _pnlLevelUpBonus.gameObject.SetActive(true);
                // Only the first entry of Rewards is shown.
                MatchRewardEntity reward = new MatchRewardEntity((FluorineFx.ASObject)userEvent.Rewards[0]);
                // A reward type not matched below leaves the icon and text from the previous call.
                switch (reward.RewardType)
                {
                    case "stars":
                        _imgBonusRewardIcon.enabled = true;
                        _imgBonusRewardIcon.sprite = AssetManager.GetSprite("hud_icon_stars_xs");
                        _txtBonusReward.text = Conversion.NumToString(reward.Amount);
                        break;
                    case "money":
                        _imgBonusRewardIcon.enabled = false;
                        _txtBonusReward.text = Conversion.NumToCurrency(reward.Amount);
                        break;
                    case "career_points":
                        _imgBonusRewardIcon.enabled = true;
                        _imgBonusRewardIcon.sprite = AssetManager.GetSprite("header_level");
                        _txtBonusReward.text = Conversion.NumToString(reward.Amount);
                        break;
                    case "card":
                        CardEntity card = new CardEntity(reward.Entity);
                        _imgBonusRewardIcon.enabled = false;
                        _txtBonusReward.text = Loca.GetText("label_card_" + card.Name + "_short");
                        break;
                    case "trophy":
                        TrophyTypeEntity trophy = new TrophyTypeEntity(reward.Entity);
                        _imgBonusRewardIcon.enabled = false;
                        _txtBonusReward.text = Loca.GetText("label_trophy_" + trophy.Name);
                        break;
                    case "boosterpack":
                        BoosterPackEntity bp = new BoosterPackEntity(reward.Entity);
                        _imgBonusRewardIcon.enabled = false;
                        _txtBonusReward.text = Loca.GetText("label_pack_" + bp.BoosterPackName);
                        break;
                    case "premium_account":
                        _imgBonusRewardIcon.enabled = false;
                        // Appends the "days" value to the key when present, otherwise the literal
                        // "??".
                        _txtBonusReward.text = Loca.GetText("label_premium_plusx" + (reward.ContainsKey("days") ? reward["days"] : "??"));
                        break;
                }
            }
            else
            {
                _pnlLevelUpBonus.gameObject.SetActive(false);
            }
            // Forces layout to update now, so the height dispatched next is current.
            Canvas.ForceUpdateCanvases();
            OnHeightChange.Dispatch();
        }

        /// <summary>
        /// Called by the mediator before each new request, so old rows and the old bonus do not
        /// stay on screen while the response is pending.
        /// </summary>
        public void Reset()
        {
            foreach(var item in _unlockItems)
            {
                item.RectTransform.SetParent(null, false);
            }
            _pnlLevelUpBonus.gameObject.SetActive(false);
        }
    }
}
