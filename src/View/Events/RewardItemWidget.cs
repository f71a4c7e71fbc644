/*
 * Shows one reward in one of five forms: booster pack, card, player portrait, plain image or
 * trophy. Each setter hides the other four and then shows and fills its own, so the last setter
 * called decides what is visible.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class RewardItemWidget : ViewWidget
  {
    [SerializeField]
    private BoosterPack _boosterPack;

    [SerializeField]
    private BoosterCard _card;

    /// <summary>
    /// This visual is switched through the Image's enabled flag, while the other four switch their
    /// whole GameObject.
    /// </summary>
    [SerializeField]
    private Image _imgRewardType;

    [SerializeField]
    private PlayerPortrait _player;

    [SerializeField]
    private TrophyItemWidget _trophy;

    public void SetBoosterPack(BoosterPackEntity boosterPack)
    {
      _card.gameObject.SetActive(false);
      _imgRewardType.enabled = false;
      _player.gameObject.SetActive(false);
      _trophy.gameObject.SetActive(false);

      _boosterPack.gameObject.SetActive(true);
      // The pack's name, rarity and type pass straight through from the entity.
      _boosterPack.SetData(boosterPack.BoosterPackName, boosterPack.Rarity, boosterPack.PackType, false);
    }

    public void SetCard(CardEntity card)
    {
      _boosterPack.gameObject.SetActive(false);
      _imgRewardType.enabled = false;
      _player.gameObject.SetActive(false);
      _trophy.gameObject.SetActive(false);

      _card.gameObject.SetActive(true);
      _card.SetData(card);
    }

    public void SetPlayer(Sprite playerFace, Sprite jerseyPattern, Color jerseyColor1, Color jerseyColor2)
    {
      _boosterPack.gameObject.SetActive(false);
      _imgRewardType.enabled = false;
      _card.gameObject.SetActive(false);
      _trophy.gameObject.SetActive(false);

      _player.gameObject.SetActive(true);
      _player.SetFace(playerFace);
      // The jersey takes a pattern sprite and two colours alongside the face.
      _player.SetJersey(jerseyPattern, jerseyColor1, jerseyColor2);
    }

    public void SetRewardImage(Sprite sprite, Color tintColor)
    {
      _boosterPack.gameObject.SetActive(false);
      _card.gameObject.SetActive(false);
      _player.gameObject.SetActive(false);
      _trophy.gameObject.SetActive(false);

      _imgRewardType.enabled = true;
      _imgRewardType.sprite = sprite;
      _imgRewardType.color = tintColor;
      // SetNativeSize resizes the image to its sprite's pixel size, so sprites of differing sizes
      // are not stretched to one rect.
      _imgRewardType.SetNativeSize();
    }

    public void SetTrophy(TrophyTypeEntity trophy)
    {
      _boosterPack.gameObject.SetActive(false);
      _card.gameObject.SetActive(false);
      _imgRewardType.enabled = false;
      _player.gameObject.SetActive(false);

      _trophy.gameObject.SetActive(true);
      _trophy.SetData(trophy);
    }
  }
}
