/*
 * One button of the event queue shows an event's icon, orange-tinted when the event is sticky, and
 * forwards clicks with its bound event. A click on the button itself goes out through OnClick, and
 * a click on its check child goes out through OnCheck. Interactable doubles as the selected state:
 * turning it off pops in the check child, except for "1on1_challenged" events.
 */
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class GameEventQueueButton : ViewWidget
  {
    public Signal<ClubUserEventEntity> OnCheck = new Signal<ClubUserEventEntity>();
    public Signal<ClubUserEventEntity> OnClick = new Signal<ClubUserEventEntity>();

    [Inject]
    public IAssetManager AssetManager { get; set; }

    /// <summary>
    /// The setter reads _userEvent, so SetData must have run before Interactable is assigned.
    /// </summary>
    public bool Interactable
    {
      get { return _btnComponent.interactable; }
      set
      {
        _btnComponent.interactable = value;

        if (!_btnComponent.interactable && _userEvent.Data.Name != "1on1_challenged")
        {
          _btnChecked.gameObject.SetActive(!_btnComponent.interactable && _userEvent.Data.Name != "1on1_challenged");
          // The check starts at zero scale and grows with an overshoot ease after 0.1 seconds, so
          // every fresh selection replays the pop.
          _btnChecked.transform.localScale = Vector3.zero;
          _btnChecked.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.1f);
        }
        else
        {
          _btnChecked.gameObject.SetActive(false);
        }
      }
    }

    [SerializeField]
    private Button _btnChecked;

    private Button _btnComponent;

    [SerializeField]
    private Image _imgIcon;

    private ClubUserEventEntity _userEvent;

    protected override void Awake()
    {
      base.Awake();

      // The sibling Button is fetched once, and its click listener is added only in the same step,
      // so the listener is registered a single time.
      if (_btnComponent == null)
      {
        _btnComponent = GetComponent<Button>();
        _btnComponent.onClick.AddListener(OnClicked);
      }
    }

    protected override void Start()
    {
      base.Start();

      _btnChecked.onClick.AddListener(OnChecked);
    }

    protected override void OnDestroy()
    {
      // Finishes the check's pop tween before the object is torn down.
      _btnChecked.transform.DOComplete();
      _btnChecked.onClick.RemoveListener(OnChecked);

      _btnComponent.onClick.RemoveListener(OnClicked);

      base.OnDestroy();
    }

    public void SetData(ClubUserEventEntity userEvent)
    {
      _userEvent = userEvent;
      _imgIcon.sprite = AssetManager.GetSprite(userEvent.Data.EventListIcon);
      // A Sticky value above zero picks the orange user-event tint; zero or below uses the default
      // text colour.
      _imgIcon.color = userEvent.Data.Sticky > 0 ? ViewGlobals.ColorOrangeUserEvents : ViewGlobals.ColorTextDefault;
    }

    private void OnChecked()
    {
      OnCheck.Dispatch(_userEvent);
    }

    private void OnClicked()
    {
      OnClick.Dispatch(_userEvent);
    }
  }
}
