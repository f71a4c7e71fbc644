/*
 * Drives the score board at the top of a live ticker: two club avatars, two player portraits with
 * shirt numbers and jerseys, and the home and away goal counts. Goals are kept in a two-slot array
 * that Reset allocates, so Reset has to run before UpdateResult or IncrementScore. Setting a shirt
 * number shows that side's portrait and moves its avatar into a smaller spot next to it.
 * HideActors reverses that layout, with or without animation. All motion uses DOTween tweens on
 * the portraits' canvas groups and on the avatars and their parent transforms, and OnDestroy stops
 * every one of them.
 */
using System;
using DG.Tweening;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ELVABEX.MVCS.View
{
	public class LivetickerScoreBoardWidget : ViewWidget
	{
		private const float AvatarAnimationDelay = 0.5f;
		private const float AvatarMoveAnimationDuration = 0.8f;

		[SerializeField] private ClubAvatar _clubAvatarAway;
		[SerializeField] private ClubAvatar _clubAvatarHome;
		/// <summary>
		/// Home goals sit at index 0 and away goals at index 1; the array exists only after Reset
		/// has run.
		/// </summary>
		[NonSerialized] private int[] _goals;
		[SerializeField] private PlayerPortrait _playerAway;
		[SerializeField] private PlayerPortrait _playerHome;
		[SerializeField] private Text _txtGoalsAway;
		[SerializeField] private Text _txtGoalsHome;
		[SerializeField] private Text _txtShirtNumberAway;
		[SerializeField] private Text _txtShirtNumberHome;

		/// <summary>
		/// Kills tweens on every target this class animates, including the avatars' parent
		/// transforms, so no tween keeps driving an object that is being destroyed.
		/// </summary>
		protected override void OnDestroy()
		{
			base.OnDestroy();
			_playerHome.CanvasGroup.DOKill();
			_playerAway.CanvasGroup.DOKill();
			_clubAvatarHome.RectTransform.DOKill();
			_clubAvatarAway.RectTransform.DOKill();
			_clubAvatarHome.RectTransform.parent.DOKill();
			_clubAvatarAway.RectTransform.parent.DOKill();
		}

		public void InitHomeAvatar(string avatar, StandardAvatarVo avatarVo, string clubId)
		{
			_clubAvatarHome.Show(new ViewParams(GetType())
			{
				{"Avatar", avatar},
				{"AvatarVo", avatarVo},
				{"ClubId", clubId}
			});
		}

		public void InitAwayAvatar(string avatar, StandardAvatarVo avatarVo, string clubId)
		{
			_clubAvatarAway.Show(new ViewParams(GetType())
			{
				{"Avatar", avatar},
				{"AvatarVo", avatarVo},
				{"ClubId", clubId}
			});
		}

		public void ShowAwayActor(Sprite face)
		{
			_playerAway.SetFace(face);
		}

		public void ShowHomeActor(Sprite face)
		{
			_playerHome.SetFace(face);
		}

		/// <summary>
		/// Overwrites both counts with the match result, so later IncrementScore calls count up
		/// from these values rather than from zero.
		/// </summary>
		public void UpdateResult(MatchResultVo vo)
		{
			_goals[0] = vo.Goals1;
			_goals[1] = vo.Goals2;

			_txtGoalsHome.text = _goals[0].ToString();
			_txtGoalsAway.text = _goals[1].ToString();
		}

		/// <summary>
		/// Besides the number text, this fades the away portrait in and, after the same half-second
		/// delay, moves the away avatar's parent to (-20, -222) while the avatar shrinks to 0.58
		/// scale; the home version mirrors this at x = 20.
		/// </summary>
		public void SetTrikotNumberAway(string trikotNumber)
		{
			_txtShirtNumberAway.text = trikotNumber;

			// DOComplete snaps any running tween on the target to its end value, so the new tween
			// starts from a settled state instead of stacking on one still in flight.
			_playerAway.CanvasGroup.DOComplete();
			_playerAway.CanvasGroup.DOFade(1f, 0.6f).SetDelay(AvatarAnimationDelay);

			var parent = (RectTransform) _clubAvatarAway.RectTransform.parent;
			parent.DOComplete();
			parent.DOAnchorPos(new Vector2(-20f, -222f), AvatarMoveAnimationDuration, true)
			      .SetDelay(AvatarAnimationDelay);

			_clubAvatarAway.RectTransform.DOComplete();
			_clubAvatarAway.RectTransform.DOScale(new Vector3(0.58f, 0.58f, 1f), AvatarMoveAnimationDuration).SetDelay(AvatarAnimationDelay);
		}

		public void SetTrikotNumberHome(string trikotNumber)
		{
			_txtShirtNumberHome.text = trikotNumber;

			_playerHome.CanvasGroup.DOComplete();
			_playerHome.CanvasGroup.DOFade(1f, 0.6f).SetDelay(AvatarAnimationDelay);

			var parent = (RectTransform) _clubAvatarHome.RectTransform.parent;
			parent.DOComplete();
			parent.DOAnchorPos(new Vector2(20f, -222f), AvatarMoveAnimationDuration, true)
			      .SetDelay(AvatarAnimationDelay);

			_clubAvatarHome.RectTransform.DOComplete();
			_clubAvatarHome.RectTransform.DOScale(new Vector3(0.58f, 0.58f, 1f), AvatarMoveAnimationDuration).SetDelay(AvatarAnimationDelay);
		}

		/// <summary>
		/// Example: with a score of 1:2, a home goal raises index 0 and both labels are rewritten,
		/// giving "2" and "2".
		/// </summary>
		public void IncrementScore(bool isForHomeTeam)
		{
			_goals[isForHomeTeam ? 0 : 1]++;

			_txtGoalsHome.text = _goals[0].ToString();
			_txtGoalsAway.text = _goals[1].ToString();
		}

		public void SetHomeJersey(Sprite pattern, Color primaryColor, Color secondaryColor)
		{
			_playerHome.SetJersey(pattern, primaryColor, secondaryColor);
		}

		public void SetAwayJersey(Sprite pattern, Color primaryColor, Color secondaryColor)
		{
			_playerAway.SetJersey(pattern, primaryColor, secondaryColor);
		}

		/// <summary>
		/// Returns the board to its idle layout: portraits at alpha 0, avatar parents at (80, -160)
		/// for home and (-80, -160) for away, and avatars at scale 1; with animate false the values
		/// are set directly.
		/// </summary>
		public void HideActors(bool animate = true)
		{
			// Completing first also matters in the instant branch, because a fade still running
			// would overwrite the alpha set below on its next update.
			_playerHome.CanvasGroup.DOComplete();
			_playerAway.CanvasGroup.DOComplete();

			if (animate)
			{
				_playerHome.CanvasGroup.DOFade(0f, 0.6f).SetDelay(AvatarAnimationDelay);
				_playerAway.CanvasGroup.DOFade(0f, 0.6f).SetDelay(AvatarAnimationDelay);
			}
			else
			{
				_playerHome.CanvasGroup.alpha = 0f;
				_playerAway.CanvasGroup.alpha = 0f;
			}

			var parent = (RectTransform) _clubAvatarHome.RectTransform.parent;
			parent.DOComplete();
			_clubAvatarHome.RectTransform.DOComplete();

			if (animate)
			{
				_clubAvatarHome.RectTransform.parent.GetComponent<RectTransform>()
				               .DOAnchorPos(new Vector2(80f, -160f), AvatarMoveAnimationDuration, true)
				               .SetDelay(AvatarAnimationDelay);

				_clubAvatarHome.RectTransform.DOScale(Vector3.one, 1f).SetDelay(AvatarAnimationDelay);
			}
			else
			{
				parent.anchoredPosition = new Vector2(80f, -160f);
				_clubAvatarHome.RectTransform.localScale = Vector3.one;
			}


			parent = (RectTransform) _clubAvatarAway.RectTransform.parent;
			parent.DOComplete();
			_clubAvatarAway.RectTransform.DOComplete();

			if (animate)
			{
				_clubAvatarAway.RectTransform.parent.GetComponent<RectTransform>()
				               .DOAnchorPos(new Vector2(-80f, -160f), AvatarMoveAnimationDuration, true)
				               .SetDelay(AvatarAnimationDelay);

				_clubAvatarAway.RectTransform.DOScale(Vector3.one, 1f).SetDelay(AvatarAnimationDelay);
			}
			else
			{
				parent.anchoredPosition = new Vector2(-80f, -160f);
				_clubAvatarAway.RectTransform.localScale = Vector3.one;
			}
		}

		/// <summary>
		/// Allocates the goal array on first use and zeroes it afterwards, shows "-" until a result
		/// arrives, and hides the actors without animation so the board is settled at once.
		/// </summary>
		public void Reset()
		{
			if (_goals == null)
			{
				_goals = new int[2];
			}
			else
			{
				_goals[0] = 0;
				_goals[1] = 0;
			}

			_txtGoalsHome.text = "-";
			_txtGoalsAway.text = "-";

			HideActors(false);
			_clubAvatarAway.Reset();
			_clubAvatarHome.Reset();
		}
	}
}
