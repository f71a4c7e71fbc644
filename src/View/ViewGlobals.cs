/*
 * Holds the shared look of the UI as constants and static read-only values: margins and button
 * sizes, fade and easing settings, a palette of Unity colors grouped by screen area, and Unity UI
 * ColorBlock presets built from that palette. Colors use channel floats from 0 to 1, and the
 * three-argument constructor leaves alpha at 1. Static fields are set once, in declaration order,
 * when the class is first used, so presets can read colors declared above them. One method maps
 * the premium days left to a green, yellow or red color.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ELVABEX.MVCS.View
{
	public static class ViewGlobals
	{
		/// <summary>
		/// Margin 40px.
		/// </summary>
		public const int MarginBig = 40;

		/// <summary>
		/// Margin 20px.
		/// </summary>
		public const int MarginSmall = 20;
		/// <summary>
		/// Fade time given to every ColorBlock preset in this class, so changing it alters how fast
		/// buttons and menu entries blend between their normal, pressed and disabled tints.
		/// </summary>
		public const float FadeDuration = 0.1f;
		/// <summary>
		/// This can be a const because DOTween's Ease is an enum, and OutQuad starts fast and slows
		/// toward the end of a tween.
		/// </summary>
		public const DG.Tweening.Ease EasingType = DG.Tweening.Ease.OutQuad;
		public const float EasingDuration = 0.35f;
		// buttons
		// Card Deck
		public const int CardDeckButtonWidth = 156;
		// Main Buttons
    public const int MainButtonWidth = 156;
    /// <summary>
    /// Shares the value 156 with the button widths but is set separately, so changing one of them
    /// leaves the others unchanged.
    /// </summary>
    public const int HudHeight = 156;
		// colors
		public static readonly Color ColorWhite = new Color(1f, 1f, 1f);
		public static readonly Color ColorBackgroundWhite = new Color(0.945098066f,0.945098066f,0.945098066f);
		public static readonly Color ColorGreyLight = new Color(0.92156863f,0.92156863f,0.92156863f);
		public static readonly Color ColorGreySemiLight = new Color(0.5921569f, 0.5921569f, 0.5921569f);
		public static readonly Color ColorGrey = new Color(0.27058825f,0.27058825f,0.27058825f);
		public static readonly Color ColorGreyDark = new Color(0.2f, 0.2f, 0.2f);
		public static readonly Color ColorBlack = new Color(0.11764706f,0.11764706f,0.11764706f);
		public static readonly Color ColorGreen = new Color(0.5647059f, 0.6117647f, 0.1764706f);
		public static readonly Color ColorGreenBright = new Color(0.64705884f, 0.69411767f, 0.21568628f);
		public static readonly Color ColorGreenSelected = new Color(0.88235295f,0.91764706f,0.79607844f);
        /// <summary>
        /// The explicit alpha of 1 gives the same color as the three-argument form, and
        /// ColorPremiumRed copies this value.
        /// </summary>
        public static readonly Color ColorRed = new Color(0.7176471f, 0.31764707f, 0.3254902f, 1f);
		public static readonly Color ColorYellow = new Color(0.8784314f, 0.7294118f, 0.02745098f);
		public static readonly Color ColorYellowUserEvents = new Color(1f, 0.84313726f, 0.34509805f);
		public static readonly Color ColorBlueLight = new Color(0.1254902f, 0.53333336f, 0.92156863f);
		public static readonly Color ColorOrangeUserEvents = new Color(1f, 0.6666667f, 0.0f);
		public static readonly Color ColorDataGridRowOdd = new Color(0.89411765f, 0.89411765f, 0.89411765f);
		public static readonly Color ColorButtonGreen = new Color(0.6313726f, 0.6745098f, 0.29803923f);
		public static readonly Color ColorButtonGreenDark = new Color(0.42745098f, 0.45882353f, 0.20392157f);
		public static readonly Color ColorButtonBlue = new Color(0.48235294f, 0.6666667f, 0.75686276f);
		public static readonly Color ColorButtonBlueDark = new Color(0.36078432f, 0.5019608f, 0.5686275f);
		public static readonly Color ColorButtonRed = new Color(0.9098039f, 0.28627452f, 0.3019608f);

		// Cards
		public static readonly Color ColorCardCommon = new Color(0.3019608f, 0.3019608f, 0.30980393f);
		/// <summary>
		/// Each card rarity has a base color followed by a Highlight variant, so keep these pairs
		/// together when adding a rarity.
		/// </summary>
		public static readonly Color ColorCardCommonHighlight = new Color(0.6313726f, 0.6392157f, 0.6509804f);
		public static readonly Color ColorCardUncommon = new Color(0.3882353f, 0.43137255f, 0.20392157f);
		public static readonly Color ColorCardUncommonHighlight = new Color(0.827451f, 0.85490197f, 0.1254902f);
		public static readonly Color ColorCardRare = new Color(0.20784314f, 0.4117647f, 0.6745098f);
		public static readonly Color ColorCardRareHighlight = new Color(0.25882354f, 0.7294118f, 0.90588236f);
		public static readonly Color ColorCardUltrarare = new Color(0.3529412f, 0.23529412f, 0.48235294f);
		public static readonly Color ColorCardUltrarareHighlight = new Color(0.80784315f, 0.40784314f, 0.95686275f);
		public static readonly Color ColorCardSpecial = new Color(0.6313726f, 0.32156864f, 0.16862746f);
		public static readonly Color ColorCardSpecialHighlight = new Color(0.8784314f, 0.5568628f, 0.09803922f);
		public static readonly Color ColorBoosterPackRare = new Color(0.09803922f, 0.3372549f, 0.7529412f);
		public static readonly Color ColorBoosterPackSpecial = new Color(0.09803922f, 0.6666667f, 0.7529412f);
		public static readonly Color ColorBoosterPackMisc = new Color(0.7529412f, 0.09803922f, 0.18431373f);
		public static readonly Color ColorBoosterPackUncommon = new Color(0.5176471f, 0.6627451f, 0.1882353f);
		public static readonly Color ColorBoosterPackUltraRare = new Color(0.45882353f, 0.15686275f, 0.6901961f);

		// specific colors for UI elements (buttons and textfields)
		public static readonly ColorBlock ColorsButtonDefault = new ColorBlock()
		{
			normalColor = ColorButtonGreen,
			highlightedColor = ColorButtonGreen,
			pressedColor = ColorButtonGreenDark,
			disabledColor = ViewGlobals.ColorGreyLight,
			colorMultiplier = 1f,
			fadeDuration = FadeDuration,
		};
		/// <summary>
		/// Has the same structure as the default button preset, but in blue: normal and highlighted
		/// share one color so hovering changes nothing, pressing switches to the darker blue, and
		/// disabled buttons use the light grey.
		/// </summary>
		public static readonly ColorBlock ColorsButtonProfile = new ColorBlock()
		{
			normalColor = ColorButtonBlue,
			highlightedColor = ColorButtonBlue,
			pressedColor = ColorButtonBlueDark,
			disabledColor = ViewGlobals.ColorGreyLight,
			colorMultiplier = 1f,
			fadeDuration = FadeDuration,
		};

		/// <summary>
		/// Static initializers run top to bottom, so this field gets ColorGrey's value only because
		/// ColorGrey is declared earlier; a field that read one declared later would get the
		/// default transparent black. Because Color is a struct, this holds a copy that stays fixed
		/// after initialization.
		/// </summary>
		public static readonly Color ColorTextDefault = ColorGrey;
		public static readonly Color ColorTextScoreDefault = new Color(0.5411765f, 0.5411765f, 0.5411765f);
		public static readonly Color ColorTextDefaultInverted = ColorWhite;

		// Premium days
		public static readonly Color ColorPremiumYellow = new Color(0.9254902f,0.73333335f,0.32156864f);
		public static readonly Color ColorPremiumGreen = new Color(0.38039216f,0.6313726f,0.2509804f);
		/// <summary>
		/// Reuses ColorRed so that expiring premium days match the general red.
		/// </summary>
		public static readonly Color ColorPremiumRed = ColorRed;

		/// <summary>
		/// One color for each player role: keeper, defender, midfielder, winger and striker.
		/// </summary>
		public static readonly Color ColorPlayerKeeper = new Color(0.27450982f, 0.27450982f, 0.27450982f);
		public static readonly Color ColorPlayerDefender = new Color(0.5254902f, 0.69803923f, 0.12941177f);
		public static readonly Color ColorPlayerMidfielder = new Color(0.99215686f, 0.85490197f, 0.14901961f);
		public static readonly Color ColorPlayerWinger = new Color(0.3137255f, 0.40392157f, 0.7372549f);
		public static readonly Color ColorPlayerStriker = new Color(0.6862745f, 0.15294118f, 0.09019608f);
		// Player Talent
		public static readonly Color ColorPlayerTalentProgress = new Color(0.32941177f, 0.6f, 0.8117647f);
		// Player training
		public static readonly Color ColorPlayerTrainProgressPrevious = new Color(0.35686275f, 0.56078434f, 0.6627451f);
		public static readonly Color ColorPlayerTrainProgressCurrent = new Color(0.63529414f, 0.7372549f, 0.7882353f);

		// Table colors
		public static readonly Color ColorLeagueAscenders = new Color(0.81960785f, 0.7137255f, 0.43529412f, 1f);
		public static readonly Color ColorLeagueRelegations = new Color(0.8784314f, 0.5921569f, 0.34117648f, 1f);

		public static readonly Color ColorLeagueWinnerBg = new Color(0.88235295f, 0.8901961f, 0.8117647f, 1f);
		public static readonly Color ColorLeagueWinners = new Color(0.6117647f, 0.63529414f, 0.37254903f, 1f);

		/// <summary>
		/// Has the same components as ColorRed but is a separate field, so the league table red can
		/// change on its own; the Bg and BgDark entries below are lighter shades of it.
		/// </summary>
		public static readonly Color ColorLeagueDescenders = new Color(0.7176471f, 0.31764707f, 0.3254902f, 1f);
		public static readonly Color ColorLeagueDescendersBg = new Color(0.96862745f, 0.7764706f, 0.7764706f, 1f);
		public static readonly Color ColorLeagueDescendersBgDark = new Color(0.90588236f, 0.6784314f, 0.6784314f, 1f);

		// top and bottom bar colors
		public static readonly Color ColorBlueStatusbar = new Color(0.25882354f, 0.5372549f, 0.6901961f);

		// HUD
		public static readonly Color HudBlack = new Color(0.27058825f, 0.27058825f, 0.27058825f);
		public static readonly Color HudBlue = new Color(0.31764707f, 0.75686276f, 1.0f);
		public static readonly Color HudBlueLight = new Color(0.36078432f,0.627451f,0.7647059f);

		// MenueButton
		public static readonly ColorBlock ColorsMenuEntry = new ColorBlock
		{
			normalColor = ColorWhite,
			highlightedColor = ColorWhite,
			pressedColor = ColorGreenBright,
			disabledColor = new Color(1.0f, 1.0f, 1.0f, 0.5f),
			colorMultiplier = 1f,
			fadeDuration = FadeDuration,
		};

		// screeing sizing and resolution
		public static readonly Vector2 ScreenSize = new Vector2(1080, 1920);

		/// <summary>
		/// Chooses by threshold from the top: 14 or more days gives green, 7 up to just under 14
		/// gives yellow, and anything lower, including zero and negative values, gives red. For
		/// example, 13.5 fails the first test and passes the second, so it gives yellow.
		/// </summary>
		public static Color GetPremiumDaysColor(float daysLeft)
		{
			if (daysLeft >= 14)
			{
				return ColorPremiumGreen;
			}
			if (daysLeft >= 7)
			{
				return ColorPremiumYellow;
			}
			// NaN fails both comparisons above and also ends up here as red.
			return ColorPremiumRed;
		}
	}
}
