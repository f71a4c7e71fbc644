/*
 * Fills one unlock row from a career feature, choosing the title, effect lines and picture by the
 * feature's category. Buildings are split further into arena, decoration, platform and other
 * kinds. Other kinds build their effect lines from up to three localized texts, filling in their
 * placeholders from the building's mapped feature values. Formations show a field thumbnail
 * instead of the image; buildings and themes show a sprite at native size. A category other than
 * building, formation or theme changes nothing.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    public class UserEventLevelUpUnlockItem : ViewWidget
    {
        [Inject] public IAssetManager AssetManager { get; set; }
        [Inject] public GameLoca Loca { get; set; }

        [SerializeField] private PlayingFieldThumbnail _fieldThumbnail;
        [SerializeField] private Image _imgUnlockItem;
        [SerializeField] private Text _txtEffects;
        [SerializeField] private Text _txtTitle;

        public void SetData(CareerFeatureEntity careerFeature)
        {
            // Checked before the nested tests, which go by the feature's Name first and then by
            // the building's own Category.
            if (careerFeature.Category == "building")
            {
                ArenaBuildingEntity building = new ArenaBuildingEntity(careerFeature.Entity);
                if (careerFeature.Name.Contains("arena"))
                {
                    // The stadium name is picked by building level, with the luxury label added
                    // when the building costs stars.
                    _txtTitle.text = Loca.GetText("label_buildingname_stadium" + building.Level) + (building.PriceStars > 0 ? " " + Loca.GetText("label_luxury") : string.Empty);
                    string txt = "• " + Loca.GetText("label_feature_stadium_visitor", new Dictionary<string, object>() { { "0", building.Capacity } });
                    if (building.Reputation > 0) txt += "\n• " + Loca.GetText("label_feature_stadium_reputation", new Dictionary<string, object>() { { "0", building.Reputation } });
                    _txtEffects.text = txt;
                }
                else if (building.Category == "decoration")
                {
                    // Level 0 means an empty construction slot, so the title names the slot's
                    // category instead of a building.
                    if (building.Level == 0)
                    {
                        _txtTitle.text = Loca.GetText("label_constructionslot_caps", new Dictionary<string, object>() { { "buildingslot", Loca.GetText("label_buildingcategory_" + building.Category) } });
                    }
                    else
                    {
                        _txtTitle.text = Loca.GetText("label_buildingname_" + building.Name);
                    }
                    _txtEffects.text = "• " + Loca.GetText("label_feature_stadium_reputation", new Dictionary<string, object>() { { "0", building.Reputation } });
                }
                else if (building.Category == "platform")
                {
                    _txtTitle.text = Loca.GetText("label_buildingcategory_" + building.Category);
                    string txt = "• " + Loca.GetText("label_feature_stadium_visitor", new Dictionary<string, object>() { { "0", building.Capacity } });
                    txt += "\n • " + Loca.GetText("label_feature_stadium_colors");
                    if (building.Reputation > 0) txt += "\n •" + Loca.GetText("label_feature_stadium_reputation", new Dictionary<string, object>() { { "0", building.Reputation } });
                    _txtEffects.text = txt;
                }
                else
                {
                    if (building.Level == 0)
                    {
                        _txtTitle.text = Loca.GetText("label_constructionslot_caps", new Dictionary<string, object>() { { "buildingslot", Loca.GetText("label_buildingcategory_" + building.Category) } });
                    }
                    else
                    {
                        _txtTitle.text = Loca.GetText("label_buildingname_" + building.Name);
                    }
                    string result = string.Empty;
                    // Tries keys label_feature1_Name to label_feature3_Name and keeps only those
                    // the localization has, one bullet line each.
                    for (int i = 1; i < 4; i++)
                    {
                        string key = "label_feature" + i + "_" + building.Name;
                        if (Loca.ContainsLocaId(key))
                        {
                            string loca = Loca.GetText(key);
                            if (building.FeatMapped != null)
                            {
                                foreach (KeyValuePair<string, object> entry in building.FeatMapped)
                                {
                                    string locaKey = Loca.GetText("label_" + entry.Key);
                                    // An entry is used when the localized label of its key appears
                                    // in the text. Replace fills every "##0##", so after the first
                                    // match later entries find nothing left to replace.
                                    if (loca.Contains(locaKey))
                                    {
                                        if(entry.Key == "mod_youth_bonus")
                                        {
                                            // The youth bonus is stored as a factor and shown as
                                            // its excess over 1. For example, 1.25 is shown as
                                            // 0.25.
                                            loca = loca.Replace("##0##", (Convert.ToSingle(entry.Value) - 1).ToString());
                                        }
                                        else
                                        {
                                            loca = loca.Replace("##0##", entry.Value.ToString());
                                        }
                                    }
                                }
                            }
                            result += "• " + loca + "\n";
                        }
                    }
                    _txtEffects.text = result;
                }
                // Buildings show a sprite, so the formation thumbnail is hidden and the image is
                // enabled and sized to its sprite.
                _fieldThumbnail.gameObject.SetActive(false);
                _imgUnlockItem.enabled = true;
                _imgUnlockItem.sprite = AssetManager.GetSprite("thumb_large_" + building.Image);
                _imgUnlockItem.SetNativeSize();
            }
            else if (careerFeature.Category == "formation")
            {
                FormationTypeEntity formation = new FormationTypeEntity(careerFeature.Entity);
                _txtTitle.text = Loca.GetText("label_formation_" + formation.FormationTypeId);
                // Only formations with mode "special" get an effect line.
                _txtEffects.text = formation.Mode == "special" ? "• " + Loca.GetText("label_feature_specialformation") : string.Empty;
                _imgUnlockItem.enabled = false;
                _fieldThumbnail.gameObject.SetActive(true);
                _fieldThumbnail.ShowFormationType(formation);
            }
            else if (careerFeature.Category == "theme")
            {
                ArenaThemeEntity theme = new ArenaThemeEntity(careerFeature.Entity);
                _txtTitle.text = Loca.GetText("label_theme_" + theme.Name);
                // Only premium themes list a reputation effect.
                _txtEffects.text = theme.IsPremium ? "• " + Loca.GetText("label_feature_stadium_reputation", new Dictionary<string, object>() { { "0", theme.Reputation } }) : string.Empty;
                _imgUnlockItem.enabled = true;
                _imgUnlockItem.sprite = AssetManager.GetSprite("thumb_arena_theme_" + careerFeature.Name);
                _imgUnlockItem.SetNativeSize();
                _fieldThumbnail.gameObject.SetActive(false);
            }
        }
    }
}
