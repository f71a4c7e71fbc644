/*
 * Switches the visible view as described by a ChangeViewVo. When logged in, it first announces the
 * shown club, falling back to the stored club's id, and tracks the change. It then picks the main
 * or start screen, creates the requested view under that screen if needed, and shows it with the
 * vo's parameters.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Carddeck;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.Controller
{
	[FiredBy(typeof(ChangeViewSignal), false)]
	public class ChangeViewCommand : Command
	{
		[Inject]
		public ChangedShownClubSignal ChangedShownClubSignal { get; set; }

		[Inject]
		public CloseCardDeckSignal CloseCardDeckSignal { get; set; }

		[Inject]
		public CloseMenuSignal CloseMenuSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public OpenMenuSignal OpenMenuSignal { get; set; }

		[Inject]
		public TrackViewChangeSignal TrackViewChangeSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public ChangeViewVo Vo { get; set; }


		public ChangeViewCommand()
		{}

		public override void Execute()
		{
		    if (DataStorage.IsLoggedIn) {
		        ChangedShownClubSignal.Dispatch(Vo.ClubId ?? DataStorage.Get<ClubEntity>().Id);
		        TrackViewChangeSignal.Dispatch(new TrackViewChangeVo(typeof(MainScreen).Name, Vo.ViewType.Name));
		    }

			var screen = ViewController.Get( DataStorage.IsLoggedIn ? typeof(MainScreen) : typeof(StartScreen));
			var view = ViewController.Get(Vo.ViewType);
			// An existing view is reused; only a missing one is added, with position Vector3.zero.
			if (view == null)
				view = ViewController.Add(screen.gameObject, Vo.ViewType, Vector3.zero);


			// While a search is active, the scroll content and any open deck or menu are left as
			// they are.
			if (screen is MainScreen && !ViewController.HasActiveSearch)
			{
				CloseCardDeckSignal.Dispatch();
				CloseMenuSignal.Dispatch();
				screen.GetComponent<ScrollRect>().content = view.transform as RectTransform;
			}

			ViewController.Show(Vo.ViewType, Vo.ViewParams, Vo.ClubId, Vo.CalledFromSearch);
			
			// Only the liveticker view keeps the device awake; every other view restores the
			// system sleep setting.
			UnityEngine.Screen.sleepTimeout = Vo.ViewType == typeof (LivetickerView) ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
		}
	}
}
