/*
 * Shows the booster card each team picked for halftime, using two small card instances placed
 * under home and away anchors. Awake creates the two instances, and SetData then looks up each
 * card by row id in the cards aggregate and hands it to the matching instance.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {
	
	public class LivetickerInfoHalftimeAction : AbstractView {

		#region INJECTION
		
		[Inject]
		public IDataStorage DataStorage { get; set; }
		
		#endregion

		#region SERIALIZED_FIELD
		
		[SerializeField]
		private Transform _anchorCardAway;

		[SerializeField]
		private Transform _anchorCardHome;

		#endregion

		private BoosterCard _cardAway;

		private BoosterCard _cardHome;

		protected override void Awake() {
			base.Awake();
			
			// Both cards are created together, so checking only the home card is enough to stop a
			// repeated Awake from adding more. SetParent with false keeps the prefab's local
			// layout relative to the anchor.
			if (this._cardHome == null) {
				GameObject boosterCardPrefab = Resources.Load<GameObject>("Prefabs/BoosterCardSmall");
				GameObject cardObj = GameObject.Instantiate(boosterCardPrefab);
				cardObj.transform.SetParent(this._anchorCardHome.transform, false);
				this._cardHome = cardObj.GetComponent<BoosterCard>();
				
				cardObj = GameObject.Instantiate(boosterCardPrefab);
				cardObj.transform.SetParent(this._anchorCardAway.transform, false);
				this._cardAway = cardObj.GetComponent<BoosterCard>();
			}
		}

		public void SetData(FluorineFx.ASObject[] infos) {
			object[] cards = (object[])infos[0]["values"];
			
			// A null id skips that side, which keeps whatever card it showed before.
			if (cards[0] != null)
				this._cardHome.SetData(this.DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(cards[0])));
			
			if (cards[1] != null)
				this._cardAway.SetData(this.DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(cards[1])));
		}

	}

}
