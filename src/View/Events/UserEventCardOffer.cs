/*
 * Shows a single-card offer: a headline, a card, a price, a countdown and a shop button that
 * dispatches GoTo and Param through OnAction. The card is looked up in the stored CardsAggregate
 * by the "cardId" row id. The countdown source falls back through "endtime", "end" and "timer" in
 * that order.
 */
using System;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class UserEventCardOffer : ViewWidget
  {
    public Signal<string, uint> OnAction = new Signal<string, uint>();

    [Inject]
    public GameConversion Conversion { get; set; }

    [Inject]
    public GameLoca Loca { get; set; }

    [Inject]
    public IDataStorage DataStorage { get; set; }

    [Inject]
    public GameTime Time { get; set; }

    [SerializeField]
    private BoosterCard _boosterCard;

    [SerializeField]
    private Button _btnGotoShop;

    [SerializeField]
    private CountdownWidget _countDownWidget;

    [SerializeField]
    private Shop.ShopPriceLabel _priceLabel;

    [SerializeField]
    private Text _txtName;

    private ClubUserEventEntity _userEvent;

    protected override void Start()
    {
      base.Start();

      _btnGotoShop.onClick.AddListener(OnActionClicked);
    }

    protected override void OnDestroy()
    {
      _btnGotoShop.onClick.RemoveListener(OnActionClicked);

      base.OnDestroy();
    }

    public void SetData(ClubUserEventEntity userEvent)
    {
      _userEvent = userEvent;

      _txtName.text = Loca.GetText(Convert.ToString(_userEvent.Loca["headline"]));
      // The card comes from the CardsAggregate held in DataStorage, using "cardId" as the row id.
      _boosterCard.SetData(DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(_userEvent.Loca["cardId"])));

      // price
      _priceLabel.SetPrice(Conversion.NumToString(Convert.ToInt32(_userEvent.Loca["price"]), 0), true);

      // The first key present wins. "endtime" is an absolute Unix time turned into seconds left,
      // while "end" and "timer" are passed straight through as seconds. Example: a map with both
      // "end" and "timer" uses "end".
      if (_userEvent.Loca.ContainsKey("endtime"))
      {
        DateTime endTime = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(_userEvent.Loca["endtime"]));
        // The cast truncates to whole seconds and is negative once the end has passed.
        int diff = (int) endTime.Subtract(Time.GetTime()).TotalSeconds;
        _countDownWidget.StartTimer(diff);
      }
      else if (_userEvent.Loca.ContainsKey("end"))
      {
        _countDownWidget.StartTimer(Convert.ToInt32(_userEvent.Loca["end"]));
      }
      else if (_userEvent.Loca.ContainsKey("timer"))
      {
        _countDownWidget.StartTimer(Convert.ToInt32(_userEvent.Loca["timer"]));
      }

      _btnGotoShop.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _userEvent.Data.GoToLabel);
      // The shop button shows only while Passed is 0.
      _btnGotoShop.gameObject.SetActive(_userEvent.Passed == 0);
    }

    private void OnActionClicked()
    {
      OnAction.Dispatch(_userEvent.Data.GoTo, _userEvent.Param);
    }
  }
}
