/*
 * Connects the booster-pack shop view to offer loading, price display and booking. Each time the
 * view is shown the offers are requested again and passed to the view. The selected offer drives
 * the price shown and the buy flag, both re-evaluated whenever club resources change, and the buy
 * button books the selected offer.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Shop
{
   [Mediates(typeof(BoosterPacksShopView))]
   public class BoosterPacksShopMediator : Mediator
   {
      [Inject]
      public BoosterPacksShopView View { get; set; }

      [Inject]
      public BookBoosterPackOfferRequestSignal BookRequestSignal { get; set; }

      [Inject]
      public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

      [Inject]
      public GameConversion Conversion { get; set; }

      [Inject]
      public IDataStorage DataStorage { get; set; }

      [Inject]
      public BoosterPackOffersRequestSignal OffersRequestSignal { get; set; }

      [Inject]
      public BoosterPackOffersResponseSignal OffersResponseSignal { get; set; }

      [Inject]
      public GameTime Time { get; set; }

      private BoosterpackOfferEntity _selectedOffer;

      public override void OnRegister()
      {
         View.ShownSignal.AddListener(OnViewShown);

         View.BtnBuy.onClick.AddListener(OnBuyTriggered);
         View.OnOfferSelect.AddListener(OnOfferSelected);
         ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);

         // ShownSignal would not fire for a view that is already visible at registration, so
         // offers are requested directly.
         if (View.IsShown)
            OnViewShown();
      }

      public override void OnRemove()
      {
         View.ShownSignal.RemoveListener(OnViewShown);

         View.BtnBuy.onClick.RemoveListener(OnBuyTriggered);
         View.OnOfferSelect.RemoveListener(OnOfferSelected);
         ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
         OffersResponseSignal.RemoveListener(OnOffersReceived);
      }

      private void OnViewShown()
      {
         // The listener is subscribed before dispatching and removed on the first response, so
         // each show handles one offer list.
         OffersResponseSignal.AddListener(OnOffersReceived);
         OffersRequestSignal.Dispatch();
      }

      private void OnOffersReceived(List<BoosterpackOfferEntity> boosterOffers)
      {
         OffersResponseSignal.RemoveListener(OnOffersReceived);

         View.SetOffers(boosterOffers);
      }

      private void OnOfferSelected(BoosterpackOfferEntity offer)
      {
         _selectedOffer = offer;
         // With no selection the price shows "-" and false is passed.
         if (offer == null)
         {
            View.ShowPrice("-", false);
            return;
         }
         // Offers with bonus packs also need time left. With price 100 and 120 stars this gives
         // true while the offer runs, but false once remainingTime is 0 or below.
         if (offer.AdditionalAmount > 0)
         {
            var remainingTime = (int)offer.EndtimeDateTime.Subtract(Time.GetTime(false)).TotalSeconds;
            View.ShowPrice(Conversion.NumToString(_selectedOffer.Price, 0), DataStorage.Get<ClubResourcesEntity>().Stars >= _selectedOffer.Price && remainingTime > 0);
         }
         else
            View.ShowPrice(Conversion.NumToString(_selectedOffer.Price, 0), DataStorage.Get<ClubResourcesEntity>().Stars >= _selectedOffer.Price);
      }

      private void OnClubResourcesChanged(ClubResourcesEntity clubResources)
      {
         // Without a selected slide there is nothing to re-evaluate. Otherwise the stored offer
         // goes through OnOfferSelected again, which reads the stars from DataStorage.
         if (View.ItemsSlideShow.SelectedIndex == -1)
            return;

         OnOfferSelected(_selectedOffer);
      }

      private void OnBuyTriggered()
      {
         // Buying does nothing until an offer has been selected.
         if (_selectedOffer == null)
            return;

         BookRequestSignal.Dispatch(_selectedOffer);
      }

      public static ViewParams CreateViewParams(Type callingType)
      {
         return new ViewParams(callingType);
      }
   }
}
