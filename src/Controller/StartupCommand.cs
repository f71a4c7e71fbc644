using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;
using strange.extensions.context.api;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using VoxelBusters.NativePlugins;

using BestHTTP;
using BestHTTP.Caching;

using ELVABEX.MVCS.Controller.Utils;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.Controller {
    [FiredBy(typeof(StartSignal), true)]
    public class StartupCommand : strange.extensions.command.impl.Command {
        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public IRoutineRunner RoutineRunner { get; set; }

        [Inject]
        public StartGameSignal StartGameSignal { get; set; }

        [Inject]
        public TranslationEntityChangedSignal TranslationEntityChangedSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        //***

        public override void Execute() {
#if UNITY_ANDROID
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
#endif
            //Setup best http manager
            HTTPManager.Setup();
            HTTPManager.IsCachingDisabled = true;
            HTTPManager.KeepAliveDefaultValue = true;
            HTTPManager.MaxConnectionPerServer = 10;
            HTTPCacheService.BeginMaintainence(new HTTPCacheMaintananceParams(TimeSpan.FromDays(7), 10 * 1024 * 1024));

            DOTween.Init(true, true, LogBehaviour.ErrorsOnly).SetCapacity(20, 10);

            if (Application.isMobilePlatform)
                NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Badge);

            AssetManager.PreloadAtlases();

            RoutineRunner.StartCoroutine(LoadBundledTranslation());

            ViewController.Add(ContextView, typeof(StartScreen), ValueConstants.ZeroXyz);
            ViewController.Show(typeof(StartScreen), null, null, false);

            var popupView = ViewController.AddToContext(typeof(PopupView), null);
            popupView.RectTransform.anchoredPosition = ValueConstants.ZeroXy;
            popupView.BringToFront();
            popupView.Hide();
        }

        private IEnumerator LoadBundledTranslation() {
            var dictLang = new Dictionary<string, object>();

            var xmlRoot = new XmlDocument();
            var www = new WWW(Application.streamingAssetsPath + "/Docs/loca.tmx");

            yield return www;

            try {
                xmlRoot.LoadXml(www.text.Trim());
                var itemNodes = xmlRoot.SelectNodes("//body/tu");

                foreach (XmlNode itemNode in itemNodes) {
                    var tuvNode = itemNode.SelectSingleNode("tuv");

                    dictLang.Add(itemNode.Attributes["tuid"].Value, tuvNode.InnerText);
                }
                
                var translation = new TranslationEntity(dictLang);

                DataStorage.Add(translation);

                TranslationEntityChangedSignal.Dispatch(new TranslationEntityChangedVo(translation));
            } catch (Exception e) {
                Debug.LogError("StartupCommand >> loca xml couldn't be loaded: " + e);
            }

            StartGameSignal.Dispatch();
        }
    }
}
