using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View.Lineup
{
	/// <summary>
	/// Grid of formation thumbnails, three per row, each locked if the club's career level is below
	/// the formation's own.
	/// </summary>
	public class LineupFormationTypeSelectionView : ScreenView
	{
		public Signal<string> OnFormationTypeSelected = new Signal<string>();

		private List<PlayingFieldThumbnailButton> _fieldBtns;
		private GameObject _prefabFieldButton;

		[SerializeField]
		private ExtendedScrollRect _scrollRect;

		[Inject]
		public ViewController ViewController { get; set; }

		protected override void Awake()
		{
			base.Awake();

			if (_prefabFieldButton == null)
			{
				_prefabFieldButton = Resources.Load<GameObject>("Prefabs/PlayingFieldThumbnailButton");
			}
		}

		protected override void OnDestroy()
		{
			if (_fieldBtns != null)
			{
				foreach (var fieldBtn in _fieldBtns)
				{
					fieldBtn.OnClickExtended.RemoveListener(OnButtonClicked);
				}
			}
			base.OnDestroy();
		}

		public void Init(FormationTypesAggregate formationTypes, ClubEntity club, uint formationTypeId)
		{
			// just show selected Formation type if list was already created
			if (_fieldBtns != null)
			{
				// Reuse assumes the aggregate has the same count and order as on the first build;
				// more entries than buttons would index past the list.
				var i = 0;
				foreach (var formationType in formationTypes)
				{
					_fieldBtns[i].SetSelected(formationType.FormationTypeId == formationTypeId);
					i++;
				}
				return;
			}

			// initialize list
			_fieldBtns = new List<PlayingFieldThumbnailButton>();
			var offsetX = 0f;
			var offsetY = 0f;
			foreach (var formationType in formationTypes)
			{
				var fieldBtn = Instantiate(_prefabFieldButton).GetComponent<PlayingFieldThumbnailButton>();
				fieldBtn.transform.SetParent(_scrollRect.content, false);

				fieldBtn.FieldThumbnail.ShowFormationType(formationType);
				fieldBtn.SetLabel(formationType.Label);
				fieldBtn.SetSelected(formationType.FormationTypeId == formationTypeId);

				// adjust to right position relative to top left corner of scrollrect content
				fieldBtn.RectTransform.anchoredPosition = new Vector2(40 + offsetX, -40 - offsetY);

				// add a listener for onclick events
				fieldBtn.OnClickExtended.AddListener(OnButtonClicked);

				// set flag for special formations
				if (formationType.Mode == "special")
				{
					fieldBtn.SetSpecialFormation();
				}

				// toggle lock if player doesn't meet the requirements
				if (club.CareerLevel < formationType.CareerLevel)
				{
					fieldBtn.SetLock();
				}

				_fieldBtns.Add(fieldBtn);

				// After every third button the row wraps: x resets and y drops by one button
				// height plus a 20 gap.
				if (_fieldBtns.Count%3 == 0)
				{
					offsetX = 0;
					offsetY += fieldBtn.RectTransform.rect.height + 20;
				}
				else
				{
					offsetX += fieldBtn.RectTransform.rect.width  + 20;
				}
			}

			// Height = rows already wrapped + 20 gap + 40 margin; a partly filled last row counts as
			// one more row here.
			if (_fieldBtns.Count%3 != 0)
			{
				offsetY += _fieldBtns[_fieldBtns.Count - 1].RectTransform.rect.height + 20;
			}
			_scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, offsetY + 20 + 40);
			_scrollRect.UpdateVisibilityOfChildren();
		}

		/// <summary>
		/// The id comes from the thumbnail's ContextParam, set through ShowFormationType.
		/// </summary>
		private void OnButtonClicked(PlayingFieldThumbnailButton fieldBtn)
		{
			OnFormationTypeSelected.Dispatch(fieldBtn.FieldThumbnail.ContextParam);
		}
	}
}
