/*
 * Builds the main UI once preloading has completed. A retained coroutine replaces the start screen
 * with the main screen, HUD, menu and card-deck screens, opens HomeView for the stored club, and
 * may then trigger the daily login bonus. Release runs only at the end of the coroutine, so the
 * command lives across its waits. It needs a ClubEntity and a ConfigClubEntity in DataStorage.
 */
using System.Collections;
using ELVABEX.MVCS.Controller.Utils;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.MVCS.View.Carddeck;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(PreloadingCompletedSignal))]
    public class InitUiCommand : Command
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }
        
        [Inject]
        public CollectDailyLoginBonusSignal CollectDailyLoginBonusSignal { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public IRoutineRunner RoutineRunner { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            Retain();
            
            RoutineRunner.StartCoroutine(DoExecute());
        }

        private IEnumerator DoExecute()
        {
            // The same "initUI" key is passed to StopLoading after HomeView has been requested.
            ViewController.ShowLoading("initUI");

            yield return new WaitForSeconds(0); // early, otherwise we might remove/destroy canvas when view still in transition
            ViewController.Destroy(typeof(StartScreen));

            ViewController.Add(ContextView, typeof(MainScreen), new Vector3(0, -156));
            ViewController.Add(ContextView, typeof(MainHud), Vector3.zero);

            // The menu is placed one screen width to the left and the card deck one screen width
            // to the right of the origin.
            ViewController.Add(ContextView, typeof(MenuScreen), new Vector3(-ViewGlobals.ScreenSize.x, 0, 0));
            ViewController.Add(ContextView, typeof(CardDeckScreen), new Vector3(ViewGlobals.ScreenSize.x, 0, 0));
            
            ViewController.Show(typeof(MainScreen));
            ViewController.Show(typeof(MainHud));
            ViewController.Show(typeof(MenuScreen));
            ViewController.Show(typeof(CardDeckScreen));

            string clubId = DataStorage.Get<ClubEntity>().Id;
            // HomeView gets the club id both as a view parameter under "ClubId" and as the
            // ChangeViewVo club id.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(HomeView), new ViewParams(GetType())
            {
                {"ClubId", clubId}
            }, clubId, false));

            // The loading indicator stays up for half a second after HomeView is requested before
            // it is stopped.
            yield return new WaitForSeconds(.5f);
            ViewController.StopLoading("initUI");

            var dataClubConfig = DataStorage.Get<ConfigClubEntity>().ClubConfig;
            // The bonus is collected when the club config lacks login_bonus_rewarded or its value
            // converts to 0. Example: a value of "1" skips the bonus, while "0" or a missing key
            // collects it.
            if (!dataClubConfig.ContainsKey("login_bonus_rewarded") ||
                System.Convert.ToInt32(dataClubConfig["login_bonus_rewarded"]) == 0)
            {
                CollectDailyLoginBonusSignal.Dispatch();
            }

            Release();
        }
    }
}
