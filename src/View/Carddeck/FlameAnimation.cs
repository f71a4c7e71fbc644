/*
 * Self-destroying flame effect. On Start it loads frame sprites from Resources and cycles them on
 * _imgFrame at _framesPerSecond. Over _animationDuration it also slides that image down the
 * object's height and drains the optional fill image. When the slide ends it dispatches OnComplete
 * and destroys its GameObject, and OnDestroy stops the frame coroutine and unloads the loaded
 * sprites.
 */
using DG.Tweening;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Carddeck
{
    public class FlameAnimation : MonoBehaviour
    {
        [SerializeField]
        private float _animationDuration;

        private Sprite[] _animationFrames;
        private int _currentFrame;
        
        [SerializeField]
        private int _framesPerSecond;

        [SerializeField]
        private Image _imgFill;

        [SerializeField]
        private Image _imgFrame;

        [SerializeField]
        private float _offsetY;

        private Sequence _tweenSequence;

        public Signal OnComplete = new Signal();

        public Image ImgFill
        {
            get { return _imgFill; }
            set { _imgFill = value; }
        }

        protected void Start()
        {
            _animationFrames = Resources.LoadAll<Sprite>("Animation/FlameAnimation");
            // Starts at -1 so the first pre-increment shows frame 0.
            _currentFrame = -1;

            AnimateDown();
            StartCoroutine(StartAnimation());
        }

        protected void OnDestroy()
        {
            OnComplete.RemoveAllListeners();

            if (_tweenSequence != null)
            {
                // Complete(false) jumps to the end without firing callbacks, so Finish does not
                // run during teardown.
                _tweenSequence.Complete(false);
            }

            StopAllCoroutines();

            foreach (var item in _animationFrames)
            {
                Resources.UnloadAsset(item);
            }
        }

        private void AnimateDown()
        {
            _tweenSequence = DOTween.Sequence();
            _imgFrame.rectTransform.anchoredPosition = new Vector2(0f, _offsetY);
            // Slides from _offsetY down by the object's full height. For example, a height of 300
            // with an offset of 20 ends at -280.
            _tweenSequence.Append(_imgFrame.rectTransform.DOAnchorPos(new Vector3(0f, -transform.AsRectTransform().rect.height + _offsetY), _animationDuration).SetEase(Ease.Linear));

            if (_imgFill != null)
            {
                _imgFill.fillAmount = 1f;
                _tweenSequence.Join(_imgFill.DOFillAmount(0f, _animationDuration).SetEase(Ease.Linear));
            }
            
            _tweenSequence.OnComplete(Finish);
        }

        private IEnumerator StartAnimation()
        {
            while (true)
            {
                // Wraps after the last frame, so 8 frames run 0 to 7 and then 0 again.
                _currentFrame = (++_currentFrame) % _animationFrames.Length;
                _imgFrame.sprite = _animationFrames[_currentFrame];

                // At 20 frames per second, each frame waits 0.05 s.
                yield return new WaitForSeconds(1f / _framesPerSecond);
            }
        }

        private void Finish()
        {
            OnComplete.Dispatch();
            // Cleared before Destroy so OnDestroy does not complete a sequence that has already
            // finished.
            _tweenSequence = null;
            Destroy(gameObject);
        }
    }
}
