/*
 * Binds a ClubAvatar view to club data. When the view's parameters change, it resolves an avatar
 * name and a standard avatar description. It then either draws the standard avatar from its type
 * and two colours, or hides the view while an image is requested by URL and shows it once the
 * matching response arrives. The club id decides what happens next: the player's own club, a club
 * without a shard id, or one on the licensed shard listens for club changes and redraws live,
 * while any other club becomes clickable and opens its profile.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View {
    [Mediates(typeof(ClubAvatar))]
    public class ClubAvatarMediator : Mediator {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }
        [Inject]
        public ClubEntityChangedSignal ClubEntityChangedSignal { get; set; }
        [Inject]
        public IDataStorage DataStorage { get; set; }
        [Inject]
        public IConfig GameConfig { get; set; }
        [Inject]
        public ImageRequestSignal ImageRequestSignal { get; set; }
        [Inject]
        public ImageResponseSignal ImageResponseSignal { get; set; }
        [Inject]
        public ClubAvatar View { get; set; }

        private string _avatarName;
        private StandardAvatarVo _avatarVo;

        public override void OnRegister() {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            // Parameters set before registration would otherwise never be applied, because the
            // signal only fires on later changes.
            if (View.IsShown) OnViewParamsChanged();
        }

        public override void OnRemove() {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.OnClick.RemoveListener(OnAvatarClicked);
            ClubEntityChangedSignal.RemoveListener(OnClubChanged);
            ImageResponseSignal.RemoveListener(OnAvatarLoaded);
        }

        private void OnViewParamsChanged() {
            View.Reset();
            if(!View.ViewParams.ContainsKey("Avatar")||!View.ViewParams.ContainsKey("AvatarVo")) return;
            // The stored name points at an ".swf" file, so the PNG of the same name is requested
            // instead; for example, "crest.swf" becomes "crest.png".
            _avatarName = ((string)View.ViewParams["Avatar"]).Replace(".swf", ".png");
            _avatarVo = (StandardAvatarVo)View.ViewParams["AvatarVo"];
            UpdateAvatar();

            string clubId = (string)View.ViewParams["ClubId"];
            string shardId = Entity.ExtractShardId(clubId);
            // Each branch adds one subscription and removes the other, so a view whose parameters
            // switch between clubs never keeps both the click handler and the club-change
            // listener.
            if (clubId == DataStorage.Get<ClubEntity>().Id ||
                string.IsNullOrEmpty(shardId) ||
                shardId == DataStorage.Get<ConfigGameEntity>().LicencedCcode) {

                View.OnClick.RemoveListener(OnAvatarClicked);
                ClubEntityChangedSignal.AddListener(OnClubChanged);

            } else {

                View.OnClick.AddListener(OnAvatarClicked);
                ClubEntityChangedSignal.RemoveListener(OnClubChanged);
            }
        }

        private void UpdateAvatar() {

            // An image is fetched only when a name exists and the standard avatar is not active;
            // alpha 0 keeps the view invisible until OnAvatarLoaded.
            if(!string.IsNullOrEmpty(_avatarName)&&!_avatarVo.IsActive) {
                View.CanvasGroup.alpha = 0;
                ImageResponseSignal.AddListener(OnAvatarLoaded);
                ImageRequestSignal.Dispatch(GameConfig.AvatarHost + _avatarName, false);
            } else {
                View.SetAvatar(_avatarVo.Type, _avatarVo.Color1.IntToColor(), _avatarVo.Color2.IntToColor());
                View.CanvasGroup.alpha = 1;
            }
        }

        private void OnAvatarLoaded(string imageUrl, Sprite sprite) {
            // ImageResponseSignal carries responses for every request, so only the URL built for
            // the current avatar is handled, and the listener stays attached until that one
            // arrives; a null sprite falls back to the standard avatar.
            if(imageUrl==GameConfig.AvatarHost + _avatarName) {
                ImageResponseSignal.RemoveListener(OnAvatarLoaded);
                if(sprite==null) {
                    View.SetAvatar(_avatarVo.Type, _avatarVo.Color1.IntToColor(), _avatarVo.Color2.IntToColor());
                } else {
                    View.SetAvatar(sprite);
                }
                View.CanvasGroup.alpha = 1;
            }
        }

        private void OnAvatarClicked() {
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ProfileView),
                new ViewParams(GetType()){
                    {"ClubId", (string)View.ViewParams["ClubId"]}
                },
                (string)View.ViewParams["ClubId"],
                false));
        }

        private void OnClubChanged(ClubEntityVo clubVo) {
            if(clubVo.Club.Id!=(string)View.ViewParams["ClubId"]) return;
            _avatarName = clubVo.Club.Avatar;
            _avatarVo = clubVo.Club.GetStandardAvatar();
            UpdateAvatar();
        }
    }
}
