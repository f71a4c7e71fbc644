/*
 * Shows a user event's club avatar, a localized text and an optional action button, then sets its
 * own height to fit. The club data comes from the event's Loca map as FluorineFx ASObjects. The
 * "club" entry holds the ids and a "v_data_avatar" object with the logo fields. The action button
 * dispatches the event's GoTo and Param through OnActionClick.
 */
using FluorineFx;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class UserEventAvatarInfo : ViewWidget
  {
    public Signal<string, uint> OnActionClick = new Signal<string, uint>();

    [Inject]
    public GameLoca Loca { get; set; }

    [SerializeField]
    private Button _btnAction;

    [SerializeField]
    private ClubAvatar _clubAvatar;

    private ClubUserEventEntity _currentUserEvent;

    [SerializeField]
    private Text _txtInfo;

    protected override void Start()
    {
      base.Start();

      _btnAction.onClick.AddListener(OnActionClicked);
    }

    protected override void OnDestroy()
    {
      _btnAction.onClick.RemoveListener(OnActionClicked);

      base.OnDestroy();
    }

    public void SetData(ClubUserEventEntity userEvent, bool showAction)
    {
      _currentUserEvent = userEvent;

      // Both casts assume the Loca map carries these nested ASObjects.
      ASObject clubObj = (ASObject) _currentUserEvent.Loca["club"];
      ASObject avatar = (ASObject) clubObj["v_data_avatar"];
      StandardAvatarVo standardAvatarVo = new StandardAvatarVo
                                          {
                                            Type = System.Convert.ToInt32(avatar["v_logo_type_id"]),
                                            Color1 = System.Convert.ToInt32(avatar["v_logo_color1"]),
                                            Color2 = System.Convert.ToInt32(avatar["v_logo_color2"]),
                                            IsActive = System.Convert.ToInt32(avatar["standard_logo_active"]) == 1
                                          };

      // The club id combines the "club_db" string and the numeric "club_id" through
      // Entity.CombineId.
      string clubId = Entity.CombineId("club", System.Convert.ToString(clubObj["club_db"]), System.Convert.ToUInt32(clubObj["club_id"]));
      _clubAvatar.Show(new ViewParams(GetType())
                       {
                         {"ClubId", clubId},
                         {"Avatar", avatar["avatar"]},
                         {"AvatarVo", standardAvatarVo}
                       });

      // The text key is "text_" plus the event name, with the Loca map passed as parameters.
      _txtInfo.text = Loca.GetText("text_" + _currentUserEvent.Data.Name, _currentUserEvent.Loca);
      // yPos is the content height as a positive number: the larger of the avatar height plus 40
      // and the text's bottom edge. Example: avatar 200 and text at y -100 with preferred height
      // 150 give max(240, 250) = 250.
      float yPos = Mathf.Max(_clubAvatar.RectTransform.rect.height + 40, -_txtInfo.rectTransform.anchoredPosition.y + _txtInfo.preferredHeight);

      if (showAction && !string.IsNullOrEmpty(_currentUserEvent.Data.GoTo))
      {
        _btnAction.gameObject.SetActive(true);
        _btnAction.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _currentUserEvent.Data.GoToLabel);
        RectTransform rectActionButton = (RectTransform) _btnAction.transform;
        // The button goes at the lower of avatar height minus 80 and 40 below the content. With
        // yPos 250 and avatar 200 that is min(120, -290) = -290, so yPos becomes 290 plus the
        // button height.
        rectActionButton.anchoredPosition = new Vector2(0, Mathf.Min(_clubAvatar.RectTransform.rect.height - 80, -yPos - 40));
        yPos = -rectActionButton.anchoredPosition.y + rectActionButton.rect.height;
      }
      else
      {
        _btnAction.gameObject.SetActive(false);
      }

      // The final height adds a 40 margin below whatever yPos ended as.
      RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, yPos + 40);
    }

    private void OnActionClicked()
    {
      OnActionClick.Dispatch(_currentUserEvent.Data.GoTo, _currentUserEvent.Param);
    }
  }
}
