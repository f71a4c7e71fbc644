/*
 * List entry for a club in a 1on1 search: SetData fills the texts and stores the club id and
 * database string, which are later combined into the avatar's club id and sent through OnClicked
 * when the entry is tapped.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneSearchItem : ViewWidget, IPointerClickHandler
	{
		/// <summary>
		/// Stays 0 and _clubDB stays null until SetData runs, and those are the values a click
		/// would dispatch.
		/// </summary>
		private int _clubId = 0;
		private string _clubDB;
		[Inject]
		public GameLoca Loca { get; set; }
		[SerializeField]
		private Text _txtAccountName;
		[SerializeField]
		private Text _txtClubname;
		[SerializeField]
		private Text _txtLineupStrength;
		[SerializeField] 
		private ClubAvatar _avatar;

		public Signal<int, string> OnClicked = new Signal<int, string>();

		public void SetData(int clubId, string ClubDb, string Clubname, string Accountname, string strength)
		{
			_clubId = clubId;
			_clubDB = ClubDb;
			_txtAccountName.text = Accountname;
			_txtClubname.text = Clubname;
            // Strength is prefixed with the localized short base label and a space.
            _txtLineupStrength.text = string.Format("{0} {1}", Loca.GetText("label_base_short"), strength);
        }

		/// <summary>
		/// Both name texts are moved to x=80 at fixed widths, stacked at y=25 and y=-20, before the
		/// avatar is shown with the club id built from the values stored by SetData.
		/// </summary>
		public void SetClubAvatar(string avatar, StandardAvatarVo avatarVo)
		{
			RectTransform txtPlayerName = (RectTransform) _txtAccountName.transform;
			RectTransform txtClubName = (RectTransform) _txtClubname.transform;

			txtPlayerName.anchoredPosition = new Vector2(80, 25);
			txtPlayerName.sizeDelta = new Vector2(715, 56);
			txtClubName.anchoredPosition = new Vector2(80, -20);
			txtClubName.sizeDelta = new Vector2(715, 56);
			_avatar.Show(new ViewParams(GetType()) {
				{ "Avatar", avatar },
				{ "AvatarVo", avatarVo },
				{ "ClubId", Entity.CombineId("club", _clubDB, (uint)_clubId) }
			});
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			OnClicked.Dispatch(_clubId,_clubDB);
		}
	}
}
