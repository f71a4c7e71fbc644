/*
 * Shows a multi-pack booster offer: a title, a row of packs sharing one rarity, a countdown and a
 * shop button that dispatches GoTo and Param through OnAction. It always reads "endtime" from the
 * Loca map. It also recomputes the countdown from game time whenever the application resumes,
 * through the injected ApplicationPauseStateChanged signal.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class UserEventBoosterPackPlusOffer : ViewWidget
  {
    public Signal<string, uint> OnAction = new Signal<string, uint>();

    [Inject]
    public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }

    [Inject]
    public GameLoca Loca { get; set; }

    [Inject]
    public GameTime Time { get; set; }

    [SerializeField]
    private BoosterPack[] _boosterPacks;

    [SerializeField]
    private Button _btnGotoShop;

    [SerializeField]
    private CountdownWidget _countDownWidget;

    [SerializeField]
    private Text _txtName;

    private ClubUserEventEntity _userEvent;

    protected override void Start()
    {
      base.Start();

      // The pause listener is paired with its removal in OnDestroy, so a destroyed widget gets no
      // resume calls.
      ApplicationPauseStateChanged.AddListener(OnApplicationStateChanged);
      _btnGotoShop.onClick.AddListener(OnActionClicked);
    }

    protected override void OnDestroy()
    {
      ApplicationPauseStateChanged.RemoveListener(OnApplicationStateChanged);
      _btnGotoShop.onClick.RemoveListener(OnActionClicked);

      base.OnDestroy();
    }

    public void SetData(ClubUserEventEntity userEvent)
    {
      _userEvent = userEvent;

      // The outer GetText receives the already localized "label_boosterstack_5x" text, plus
      // "additional_amount" as an integer under key "0".
      _txtName.text = Loca.GetText(Loca.GetText("label_boosterstack_5x"), new Dictionary<string, object>
                                                            {
                                                              {"0", Convert.ToInt32(_userEvent.Loca["additional_amount"])}
                                                            });

      string boosterRarity = Convert.ToString(_userEvent.Loca["rarity"]);

      foreach (BoosterPack boosterPack in _boosterPacks)
      {
        // Each pack gets the rarity string as both of its first two arguments, with type
        // "standard".
        boosterPack.SetData(boosterRarity, boosterRarity, "standard", false);
      }

      _btnGotoShop.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _userEvent.Data.GoToLabel);
      // The shop button shows only while Passed is 0.
      _btnGotoShop.gameObject.SetActive(_userEvent.Passed == 0);

      UpdateTimer();
    }

    /// <summary>
    /// Restarts the countdown from the end timestamp and the current game time. On resume this
    /// reflects the time spent paused, and it needs SetData to have set _userEvent first.
    /// </summary>
    private void UpdateTimer()
    {
      DateTime endTime = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(_userEvent.Loca["endtime"]));
      int diff = (int) endTime.Subtract(Time.GetTime()).TotalSeconds;
      _countDownWidget.StartTimer(diff);
    }

    private void OnActionClicked()
    {
      OnAction.Dispatch(_userEvent.Data.GoTo, _userEvent.Param);
    }

    private void OnApplicationStateChanged(bool paused)
    {
      // Only a resume (paused false) recomputes; pausing leaves the timer as it is.
      if (!paused)
      {
        UpdateTimer();
      }
    }
  }
}
