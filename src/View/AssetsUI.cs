namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Holds only compile-time string constants and can't be instantiated; with no access modifier
    /// the class is internal, so only code in the same assembly can name these keys. Each value is
    /// copied into the code that uses it at compile time, so a changed value reaches its users only
    /// when they are recompiled. Because they are const, the keys can also serve as switch case
    /// labels or attribute arguments, which static readonly fields cannot. In each pair the value
    /// is the constant's name in lower case; RANDOMAWARD is the one that departs from this pattern.
    /// </summary>
    static class AssetsUI
    {
        /// <summary>
        /// The HUD_ keys come first and stand apart from the alphabetical run that follows.
        /// Declaration order has no effect at run time, so a new key can go anywhere; the blocks
        /// only group related names for readers.
        /// </summary>
        public const string HUD_BG = "hud_bg";
        public const string HUD_BTN_BACK = "hud_btn_back";
        public const string HUD_BTN_MENU = "hud_btn_menu";
        public const string HUD_DIVIDER = "hud_divider";
        /// <summary>
        /// Size variants are spelled as suffixes _l, _s and _xs. LVL and PREMIUM each have an
        /// unsuffixed key plus _l and _s, while STARS has _l, _s and _xs but no unsuffixed key.
        /// Appending a suffix to "hud_icon_stars" works for _s, but the bare "hud_icon_stars"
        /// matches no constant here.
        /// </summary>
        public const string HUD_ICON_LVL = "hud_icon_lvl";
        public const string HUD_ICON_LVL_L = "hud_icon_lvl_l";
        public const string HUD_ICON_LVL_S = "hud_icon_lvl_s";
        public const string HUD_ICON_PREMIUM = "hud_icon_premium";
        public const string HUD_ICON_PREMIUM_L = "hud_icon_premium_l";
        public const string HUD_ICON_PREMIUM_S = "hud_icon_premium_s";
        public const string HUD_ICON_STARS_L = "hud_icon_stars_l";
        public const string HUD_ICON_STARS_S = "hud_icon_stars_s";
        public const string HUD_ICON_STARS_XS = "hud_icon_stars_xs";
        /// <summary>
        /// The AB_ block covers the thirty-seven keys that share the "ab_" prefix, in alphabetical
        /// order. AB_CAREER and AB_CAREER_SUB are separate values, so a key built from "ab_career"
        /// plus a suffix must include the underscore to match the second one.
        /// </summary>
        public const string AB_1ON1 = "ab_1on1";
        public const string AB_ACHIEVEMENTS = "ab_achievements";
        public const string AB_BALANCE = "ab_balance";
        public const string AB_BANK = "ab_bank";
        public const string AB_CALENDAR = "ab_calendar";
        public const string AB_CAREER = "ab_career";
        public const string AB_CAREER_SUB = "ab_career_sub";
        public const string AB_CHALLENGES = "ab_challenges";
        public const string AB_CLUB = "ab_club";
        public const string AB_CUP = "ab_cup";
        public const string AB_FORUM = "ab_forum";
        public const string AB_FRIEND_LIST = "ab_friend_list";
        public const string AB_FRIENDLY = "ab_friendly";
        public const string AB_GOAL_WALL = "ab_goal_wall";
        public const string AB_INT_MASTERS = "ab_int_masters";
        public const string AB_LADDER = "ab_ladder";
        public const string AB_LEAGUE = "ab_league";
        public const string AB_LINEUP = "ab_lineup";
        public const string AB_LIVE_TICKER = "ab_live_ticker";
        public const string AB_MAIL = "ab_mail";
        public const string AB_MATCHES = "ab_matches";
        public const string AB_MERCHANDISE = "ab_merchandise";
        public const string AB_PERSONAL = "ab_personal";
        public const string AB_RANKING = "ab_ranking";
        public const string AB_SCOUTING = "ab_scouting";
        public const string AB_SOCIAL = "ab_social";
        public const string AB_SPONSOR = "ab_sponsor";
        public const string AB_SQUAD = "ab_squad";
        public const string AB_STADIUM = "ab_stadium";
        public const string AB_STATISTICS = "ab_statistics";
        public const string AB_TEAM = "ab_team";
        public const string AB_TELL_A_FRIEND = "ab_tell_a_friend";
        public const string AB_TOP_MANAGER = "ab_top_manager";
        public const string AB_TOP_TEAMS = "ab_top_teams";
        public const string AB_TRAINING = "ab_training";
        public const string AB_TRANSFER_MARKET = "ab_transfer_market";
        public const string AB_YOUTH = "ab_youth";
        /// <summary>
        /// This starts an alphabetical run of mixed prefixes that ends with YSQ_EYEOPEN. Several
        /// prefixes here continue in later blocks, for example CD_, PLAYER_, PRESET_, STAFF_,
        /// JERSEY_ and LIVETICKER_. A search by prefix therefore has to cover the whole class, not
        /// just one block.
        /// </summary>
        public const string ABSOLUT_PRO = "absolut_pro";
        public const string ADD_FILTER = "add_filter";
        public const string ARROWS_1ON1 = "arrows_1on1";
        /// <summary>
        /// Seven BUILDING_ keys, each a lower-case "building_" followed by the rest of the name.
        /// </summary>
        public const string BUILDING_CONSTRUCTION = "building_construction";
        public const string BUILDING_DETAILS = "building_details";
        public const string BUILDING_LUXURY_SWOP = "building_luxury_swop";
        public const string BUILDING_PAINT = "building_paint";
        public const string BUILDING_REBUILD = "building_rebuild";
        public const string BUILDING_REPAIR = "building_repair";
        public const string BUILDING_UPGRADES = "building_upgrades";
        /// <summary>
        /// The two CALENDAR_SAISON_ keys differ only in their last part ("no_action" and
        /// "on_click"). CALENDAR_TAG and CALENDAR_WOCHE are separate single keys.
        /// </summary>
        public const string CALENDAR_SAISON_NO_ACTION = "calendar_saison_no_action";
        public const string CALENDAR_SAISON_ON_CLICK = "calendar_saison_on_click";
        public const string CALENDAR_TAG = "calendar_tag";
        public const string CALENDAR_WOCHE = "calendar_woche";
        public const string CARDSLOT = "cardslot";
        /// <summary>
        /// CATEGORY_ spells the top tier "ultra_rare" with an underscore, while LIVETICKER_RARITY_
        /// and BOOSTERPACK_RARITY_ use "ultrarare". Joining "category_" with "ultrarare" gives
        /// "category_ultrarare", which matches no constant. Keys from one family can't be reused as
        /// suffixes for another without mapping them first.
        /// </summary>
        public const string CATEGORY_RARE = "category_rare";
        public const string CATEGORY_STANDARD = "category_standard";
        public const string CATEGORY_ULTRA_RARE = "category_ultra_rare";
        public const string CATEGORY_UNCOMMON = "category_uncommon";
        /// <summary>
        /// CD_ keys continue with CD_ARROW and CD_ARROW_BUTTON in the later block, so "cd_" is
        /// split across two places.
        /// </summary>
        public const string CD_ACTION = "cd_action";
        public const string CD_COUPON = "cd_coupon";
        public const string CD_PLAYER = "cd_player";
        public const string CD_TRAINING = "cd_training";
        public const string CD_UNPACK = "cd_unpack";
        /// <summary>
        /// The four CHECKMARK keys are plain, _off, _off_white and _on. "checkmark" is also a
        /// prefix of the other three, so prefix matching on it returns all four.
        /// </summary>
        public const string CHECKMARK = "checkmark";
        public const string CHECKMARK_OFF = "checkmark_off";
        public const string CHECKMARK_OFF_WHITE = "checkmark_off_white";
        public const string CHECKMARK_ON = "checkmark_on";
        public const string CONSTRUCTION = "construction";
        public const string CONTRACT = "contract";
        public const string CONTRACT_SPECIAL = "contract_special";
        /// <summary>
        /// COUNTDOWN_CLOCK is separate from the LIVETICKER_CLOCK_ keys and from HOURGLASS.
        /// </summary>
        public const string COUNTDOWN_CLOCK = "countdown_clock";
        public const string CUP_1ON1 = "cup_1on1";
        public const string DRAG_AND_DROP = "drag_and_drop";
        public const string EVENTS = "events";
        public const string EXTERNAL_ADD_FRIEND = "external_add_friend";
        public const string EXTERNAL_IGNORE_PLAYER = "external_ignore_player";
        public const string EXTERNAL_PENDING_INVITE = "external_pending_invite";
        public const string FEET = "feet";
        public const string FOOT_LEFT = "foot_left";
        public const string FOOT_RIGHT = "foot_right";
        public const string FRIEND_LIST = "friend_list";
        public const string GENERAL = "general";
        /// <summary>
        /// The three HEADER_CURRENCY_ keys differ only by their last word. A key built as
        /// "header_currency_" plus a lower-case name matches only dollar, euro or pound.
        /// </summary>
        public const string HEADER_CURRENCY_DOLLAR = "header_currency_dollar";
        public const string HEADER_CURRENCY_EURO = "header_currency_euro";
        public const string HEADER_CURRENCY_POUND = "header_currency_pound";
        public const string HEADER_FORUM = "header_forum";
        /// <summary>
        /// HEADER_LEVEL and HEADER_STAR are separate from the HUD_ICON_LVL and HUD_ICON_STARS
        /// families near the top.
        /// </summary>
        public const string HEADER_LEVEL = "header_level";
        public const string HEADER_LOGOUT = "header_logout";
        public const string HEADER_SETTINGS = "header_settings";
        /// <summary>
        /// HEADER_SHOP and the plain SHOP key further down are different strings.
        /// </summary>
        public const string HEADER_SHOP = "header_shop";
        public const string HEADER_STAR = "header_star";
        public const string HOURGLASS = "hourglass";
        /// <summary>
        /// HUD_BG_ACTIVE belongs with HUD_BG at the top by name but is declared here in
        /// alphabetical position. The two callout keys likewise share the "hud_" prefix.
        /// </summary>
        public const string HUD_BG_ACTIVE = "hud_bg_active";
        public const string HUD_CALLOUT_ARROW = "hud_callout_arrow";
        public const string HUD_CALLOUT_CONTAINER = "hud_callout_container";
        /// <summary>
        /// ICON_SETUP_ uses the pair active/deactive, while ICON_TICK_ uses selected/nonselected.
        /// The two pairs don't share suffixes.
        /// </summary>
        public const string ICON_SETUP_ACTIVE = "icon_setup_active";
        public const string ICON_SETUP_DEACTIVE = "icon_setup_deactive";
        public const string ICON_TICK_NONSELECTED = "icon_tick_nonselected";
        public const string ICON_TICK_SELECTED = "icon_tick_selected";
        public const string INACTIVE = "inactive";
        public const string INFO = "info";
        /// <summary>
        /// JERSEY_FILL and JERSEY_INDICATOR sit apart from the larger JERSEY_ groups declared
        /// later.
        /// </summary>
        public const string JERSEY_FILL = "jersey_fill";
        public const string JERSEY_INDICATOR = "jersey_indicator";
        /// <summary>
        /// The two line-up style keys end in "defense" and "offense". The TAC_ and IMG_ keys spell
        /// the word "defence" instead, so these suffixes are not interchangeable between families.
        /// </summary>
        public const string LINE_UP_STYLE_DEFENSE = "line_up_style_defense";
        public const string LINE_UP_STYLE_OFFENSE = "line_up_style_offense";
        /// <summary>
        /// LIVETICKER_GOALICON is the only "liveticker_" key in this block. The clock, header and
        /// rarity keys of the same prefix appear later.
        /// </summary>
        public const string LIVETICKER_GOALICON = "liveticker_goalicon";
        /// <summary>
        /// The LOCK_ pair differs only by closed/open.
        /// </summary>
        public const string LOCK_CLOSED = "lock_closed";
        public const string LOCK_OPEN = "lock_open";
        /// <summary>
        /// Five MATCH_ keys, each "match_" followed by one word.
        /// </summary>
        public const string MATCH_ANONYMOUS = "match_anonymous";
        public const string MATCH_AWAY = "match_away";
        public const string MATCH_DIRECT = "match_direct";
        public const string MATCH_POINT = "match_point";
        public const string MATCH_POSITION = "match_position";
        public const string MEDAL = "medal";
        public const string NICKNAME = "nickname";
        public const string NOTES = "notes";
        public const string NOTES_EDIT = "notes_edit";
        public const string OFFER_EVENT = "offer_event";
        /// <summary>
        /// Here PLAYER_INJURY ends in "injury", while PLAYER_INJURED and PLAYER_STATE_INJURED later
        /// end in "injured". These are three distinct strings.
        /// </summary>
        public const string PLAYER_CONDITION = "player_condition";
        public const string PLAYER_ENERGY = "player_energy";
        public const string PLAYER_INJURY = "player_injury";
        public const string PLAYER_MENTAL = "player_mental";
        public const string PLAYER_TRAINING_CARDS = "player_training_cards";
        /// <summary>
        /// PRESET_LOAD and PRESET_SAVE have matching PRESET_LOAD_ANIMATION and
        /// PRESET_SAVE_ANIMATION keys in the later block. Each animation key is its base key plus
        /// "_animation".
        /// </summary>
        public const string PRESET_LOAD = "preset_load";
        public const string PRESET_SAVE = "preset_save";
        public const string QUEST = "quest";
        public const string QUEST_GENERAL = "quest_general";
        /// <summary>
        /// QUESTION_ANSWERS and QUESTIONS_ANSWERS differ by a single "s" and are two separate
        /// values. A lookup resolves to one or the other depending on that letter.
        /// </summary>
        public const string QUESTION_ANSWERS = "question_answers";
        public const string QUESTIONS_ANSWERS = "questions_answers";
        public const string RANDOMIZE = "randomize";
        /// <summary>
        /// The two REGISTRATION_ keys share a prefix and are used as they stand.
        /// </summary>
        public const string REGISTRATION_PASSWORT = "registration_passwort";
        public const string REGISTRATION_REMEMBER = "registration_remember";
        public const string ROLE_CAPTAIN = "role_captain";
        public const string SCORER_GOAL = "scorer_goal";
        public const string SCORER_TOP = "scorer_top";
        public const string SEARCH = "search";
        /// <summary>
        /// The SHOP family is a plain "shop" key plus six keys of the form "shop_" followed by a
        /// suffix. "shop" is a prefix of all seven.
        /// </summary>
        public const string SHOP = "shop";
        public const string SHOP_FIXED_NETWORK = "shop_fixed_network";
        public const string SHOP_OFFERWALL = "shop_offerwall";
        public const string SHOP_ORDER_LIST = "shop_order_list";
        public const string SHOP_SMS = "shop_sms";
        public const string SHOP_SPECIAL = "shop_special";
        public const string SHOP_STANDARD = "shop_standard";
        public const string SQUAD_ADD_SLOT = "squad_add_slot";
        public const string SQUAD_SIZE = "squad_size";
        /// <summary>
        /// These three STAFF_ keys describe staff attributes. The portrait-style STAFF_ keys with
        /// _1/_2 and _FRONT endings appear in the later block under the same prefix.
        /// </summary>
        public const string STAFF_LEAVE = "staff_leave";
        public const string STAFF_MOTIVATION = "staff_motivation";
        public const string STAFF_SKILL = "staff_skill";
        public const string SUCCESS = "success";
        public const string TACTIC_TRAINING_CARDS = "tactic_training_cards";
        /// <summary>
        /// TALENT is a single key. TALENT_BG_ and TALENT_SLOT come later, and the TAL_ prefix is a
        /// different, shorter family.
        /// </summary>
        public const string TALENT = "talent";
        public const string TEAM_PERFORMANCE = "team_performance";
        public const string TEAM_SPIRIT = "team_spirit";
        public const string THEMES = "themes";
        public const string TOP_MANAGER = "top_manager";
        public const string TOP_PLAYER = "top_player";
        /// <summary>
        /// TRAIN_SKILL_ covers five skills, and TRAIN_TECHNIC sits beside them without the SKILL_
        /// part. TRAINING_FOCUS and the *_TRAINING_CARDS keys use other prefixes.
        /// </summary>
        public const string TRAIN_SKILL_KEEPING = "train_skill_keeping";
        public const string TRAIN_SKILL_PASSING = "train_skill_passing";
        public const string TRAIN_SKILL_PLAYMAKING = "train_skill_playmaking";
        public const string TRAIN_SKILL_SCORING = "train_skill_scoring";
        public const string TRAIN_SKILL_TACKLING = "train_skill_tackling";
        public const string TRAIN_TECHNIC = "train_technic";
        public const string TRAINING_FOCUS = "training_focus";
        /// <summary>
        /// Three TRANSFER_ keys. The two player keys differ only by bought/sold.
        /// </summary>
        public const string TRANSFER_HIGHEST_BIDDER = "transfer_highest_bidder";
        public const string TRANSFER_PLAYER_BOUGHT = "transfer_player_bought";
        public const string TRANSFER_PLAYER_SOLD = "transfer_player_sold";
        public const string UNDO = "undo";
        /// <summary>
        /// VIEW_LIST and VIEW_TILES form a pair. VIEW_HEADER, declared later, shares the prefix but
        /// not the role of this pair.
        /// </summary>
        public const string VIEW_LIST = "view_list";
        public const string VIEW_TILES = "view_tiles";
        public const string WARNING = "warning";
        public const string WASTE_BIN = "waste_bin";
        public const string WHISTLE = "whistle";
        public const string WORLDMAP = "worldmap";
        public const string YOUTH = "youth";
        /// <summary>
        /// The YS_ and YSQ_ keys are used as they stand. The YSQ_ pair differs only by
        /// eyeclosed/eyeopen.
        /// </summary>
        public const string YS_ARROWLEFT = "ys_arrowleft";
        public const string YSQ_EYECLOSED = "ysq_eyeclosed";
        public const string YSQ_EYEOPEN = "ysq_eyeopen";
        /// <summary>
        /// A second JERSEY_ group. Change and normal variants appear only for the shadow, as
        /// JERSEY_SHADOW_CHANGE and JERSEY_SHADOW_NORMAL.
        /// </summary>
        public const string JERSEY_CHANGE_OVERLAY = "jersey_change_overlay";
        public const string JERSEY_FULL_COLOR = "jersey_full_color";
        public const string JERSEY_HALF = "jersey_half";
        public const string JERSEY_INNER_SHADOW = "jersey_inner_shadow";
        public const string JERSEY_SHADOW_CHANGE = "jersey_shadow_change";
        public const string JERSEY_SHADOW_NORMAL = "jersey_shadow_normal";
        /// <summary>
        /// Four LIVETICKER_CLOCK_ keys. LIVETICKER_CLOCK_FILLED is also a prefix of
        /// LIVETICKER_CLOCK_FILLED_EXTRA, so prefix matching on the first returns both.
        /// </summary>
        public const string LIVETICKER_CLOCK_BASE = "liveticker_clock_base";
        public const string LIVETICKER_CLOCK_FILLED = "liveticker_clock_filled";
        public const string LIVETICKER_CLOCK_FILLED_EXTRA = "liveticker_clock_filled_extra";
        public const string LIVETICKER_CLOCK_HANDLE = "liveticker_clock_handle";
        public const string LIVETICKER_HEADER_SHIRTNUMBER = "liveticker_header_shirtnumber";
        /// <summary>
        /// The live ticker rarity set has five tiers (common, rare, special, ultrarare, uncommon).
        /// BOOSTERPACK_RARITY_ has four and uses "standard" where this set has "common", and
        /// CATEGORY_ has four with "ultra_rare". A tier name taken from one set may not exist in
        /// the others: "liveticker_rarity_standard" matches nothing here.
        /// </summary>
        public const string LIVETICKER_RARITY_COMMON = "liveticker_rarity_common";
        public const string LIVETICKER_RARITY_RARE = "liveticker_rarity_rare";
        public const string LIVETICKER_RARITY_SPECIAL = "liveticker_rarity_special";
        public const string LIVETICKER_RARITY_ULTRARARE = "liveticker_rarity_ultrarare";
        public const string LIVETICKER_RARITY_UNCOMMON = "liveticker_rarity_uncommon";
        /// <summary>
        /// The TICKER_ keys use a prefix distinct from LIVETICKER_.
        /// </summary>
        public const string TICKER_SCRUBBER = "ticker_scrubber";
        public const string TICKER_TIMELINE_BACK_REGULAR = "ticker_timeline_back_regular";
        public const string TICKER_TIMELINE_VS = "ticker_timeline_vs";
        /// <summary>
        /// MENU_ keys for backgrounds, divider and dropdown come first, then the MENU_ICON_ set.
        /// </summary>
        public const string MENU_ACTIVE_BG = "menu_active_bg";
        public const string MENU_BG = "menu_bg";
        public const string MENU_DIVIDER_HOR = "menu_divider_hor";
        public const string MENU_DROPDOWN_BG = "menu_dropdown_bg";
        public const string MENU_DROPDOWN_ICON = "menu_dropdown_icon";
        /// <summary>
        /// Eight MENU_ICON_ keys, each "menu_icon_" plus one word. MENU_ICON_LOGOUT is separate
        /// from HEADER_LOGOUT.
        /// </summary>
        public const string MENU_ICON_CARDDECK = "menu_icon_carddeck";
        public const string MENU_ICON_EVENT = "menu_icon_event";
        public const string MENU_ICON_GAMES = "menu_icon_games";
        public const string MENU_ICON_HOME = "menu_icon_home";
        public const string MENU_ICON_LEAGUE = "menu_icon_league";
        public const string MENU_ICON_LOGOUT = "menu_icon_logout";
        public const string MENU_ICON_SEARCH = "menu_icon_search";
        public const string MENU_ICON_SQUAD = "menu_icon_squad";
        /// <summary>
        /// Four states exist both with and without STATE_: healed, hurt, injured and vitamin shot.
        /// For example "player_state_hurt" and "player_hurt" are both defined. The card colours
        /// exist only under PLAYER_STATE_ in this family, so "player_state_card_red" matches a
        /// constant while "player_card_red" does not. The plain CARD_ keys are separate.
        /// </summary>
        public const string PLAYER_EDUCATION = "player_education";
        public const string PLAYER_HEALED = "player_healed";
        public const string PLAYER_HURT = "player_hurt";
        public const string PLAYER_INJURED = "player_injured";
        /// <summary>
        /// The four card keys end in red, yellow, yellow_red and yellow_yellow, the same endings as
        /// the CARD_ keys further down. "player_state_" plus a CARD_ value gives a valid key:
        /// "player_state_" + "card_red" → "player_state_card_red".
        /// </summary>
        public const string PLAYER_STATE_CARD_RED = "player_state_card_red";
        public const string PLAYER_STATE_CARD_YELLOW = "player_state_card_yellow";
        public const string PLAYER_STATE_CARD_YELLOW_RED = "player_state_card_yellow_red";
        public const string PLAYER_STATE_CARD_YELLOW_YELLOW = "player_state_card_yellow_yellow";
        public const string PLAYER_STATE_HEALED = "player_state_healed";
        public const string PLAYER_STATE_HURT = "player_state_hurt";
        public const string PLAYER_STATE_INJURED = "player_state_injured";
        public const string PLAYER_STATE_VITAMIN_SHOT = "player_state_vitamin_shot";
        public const string PLAYER_VITAMIN_SHOT = "player_vitamin_shot";
        /// <summary>
        /// FIELD_POSITIONER is a single key with no family.
        /// </summary>
        public const string FIELD_POSITIONER = "field_positioner";
        /// <summary>
        /// TAC_ has nine keys. Seven share their ending with an IMG_ key in the later block:
        /// counterattack, def_powerplay, defence, kicknrush, over_wing, powerplay and pressing. For
        /// example "tac_pressing" ↔ "img_pressing". TAC_PLAYFIELD and TAC_SPECIAL_FLAG have no IMG_
        /// counterpart, and TAC_PLAYFIELD is distinct from the plain PLAYFIELD key.
        /// </summary>
        public const string TAC_COUNTERATTACK = "tac_counterattack";
        public const string TAC_DEF_POWERPLAY = "tac_def_powerplay";
        public const string TAC_DEFENCE = "tac_defence";
        public const string TAC_KICKNRUSH = "tac_kicknrush";
        public const string TAC_OVER_WING = "tac_over_wing";
        public const string TAC_PLAYFIELD = "tac_playfield";
        public const string TAC_POWERPLAY = "tac_powerplay";
        public const string TAC_PRESSING = "tac_pressing";
        public const string TAC_SPECIAL_FLAG = "tac_special_flag";
        /// <summary>
        /// TAL_ holds fourteen grey/white pairs (twenty-eight keys), each of the form "tal_" + name
        /// + "_grey" or "_white". Swapping the last word turns one member of a pair into the other,
        /// as in "tal_shot_grey" ↔ "tal_shot_white". The three KP_ pairs keep "kp_" inside the
        /// name.
        /// </summary>
        public const string TAL_CORNER_GREY = "tal_corner_grey";
        public const string TAL_CORNER_WHITE = "tal_corner_white";
        public const string TAL_CREATIVITY_GREY = "tal_creativity_grey";
        public const string TAL_CREATIVITY_WHITE = "tal_creativity_white";
        public const string TAL_CROSS_GREY = "tal_cross_grey";
        public const string TAL_CROSS_WHITE = "tal_cross_white";
        public const string TAL_DRIBBLING_GREY = "tal_dribbling_grey";
        public const string TAL_DRIBBLING_WHITE = "tal_dribbling_white";
        public const string TAL_ENDURANCE_GREY = "tal_endurance_grey";
        public const string TAL_ENDURANCE_WHITE = "tal_endurance_white";
        public const string TAL_FREEKICK_GREY = "tal_freekick_grey";
        public const string TAL_FREEKICK_WHITE = "tal_freekick_white";
        public const string TAL_GOALGETTER_GREY = "tal_goalgetter_grey";
        public const string TAL_GOALGETTER_WHITE = "tal_goalgetter_white";
        public const string TAL_HEADER_GREY = "tal_header_grey";
        public const string TAL_HEADER_WHITE = "tal_header_white";
        public const string TAL_KP_KILL11_GREY = "tal_kp_kill11_grey";
        public const string TAL_KP_KILL11_WHITE = "tal_kp_kill11_white";
        public const string TAL_KP_PLAYMAKER_GREY = "tal_kp_playmaker_grey";
        public const string TAL_KP_PLAYMAKER_WHITE = "tal_kp_playmaker_white";
        public const string TAL_KP_REFLEX_GREY = "tal_kp_reflex_grey";
        public const string TAL_KP_REFLEX_WHITE = "tal_kp_reflex_white";
        public const string TAL_PENALTY_GREY = "tal_penalty_grey";
        public const string TAL_PENALTY_WHITE = "tal_penalty_white";
        public const string TAL_QUICKNESS_GREY = "tal_quickness_grey";
        public const string TAL_QUICKNESS_WHITE = "tal_quickness_white";
        public const string TAL_SHOT_GREY = "tal_shot_grey";
        public const string TAL_SHOT_WHITE = "tal_shot_white";
        /// <summary>
        /// TAL_UNKNOWN has no _grey or _white form, so appending a colour suffix to it matches no
        /// constant.
        /// </summary>
        public const string TAL_UNKNOWN = "tal_unknown";
        /// <summary>
        /// TALENT_BG_ has blue, grey and white. Only grey and white match the TAL_ suffixes; blue
        /// has no TAL_ counterpart.
        /// </summary>
        public const string TALENT_BG_BLUE = "talent_bg_blue";
        public const string TALENT_BG_GREY = "talent_bg_grey";
        public const string TALENT_BG_WHITE = "talent_bg_white";
        public const string TALENT_SLOT = "talent_slot";
        /// <summary>
        /// The four ARROW_ keys combine a direction with a colour and a light/dark shade. Down keys
        /// are only red and up keys are only green.
        /// </summary>
        public const string ARROW_DOWN_RED_DARK = "arrow_down_red_dark";
        public const string ARROW_DOWN_RED_LIGHT = "arrow_down_red_light";
        public const string ARROW_UP_GREEN_DARK = "arrow_up_green_dark";
        public const string ARROW_UP_GREEN_LIGHT = "arrow_up_green_light";
        /// <summary>
        /// This starts a second alphabetical run of mixed prefixes, ending with WIDGET_HEADER.
        /// </summary>
        public const string BOX_REWARDS = "box_rewards";
        /// <summary>
        /// BTN_ and BUTTON_ are separate prefixes. BTN_YELLOW_S adds an "_s" suffix like the HUD
        /// icons, and no BTN_GREEN_S counterpart is declared.
        /// </summary>
        public const string BTN_GREEN = "btn_green";
        public const string BTN_YELLOW = "btn_yellow";
        public const string BTN_YELLOW_S = "btn_yellow_s";
        public const string BUTTON_INFIELD = "button_infield";
        public const string BUTTON_WHITE = "button_white";
        public const string BUTTON_WHITE_OUTLINED = "button_white_outlined";
        /// <summary>
        /// These plain CARD_ keys share their endings with the PLAYER_STATE_CARD_ keys above but
        /// are distinct values.
        /// </summary>
        public const string CARD_RED = "card_red";
        public const string CARD_YELLOW = "card_yellow";
        public const string CARD_YELLOW_RED = "card_yellow_red";
        public const string CARD_YELLOW_YELLOW = "card_yellow_yellow";
        /// <summary>
        /// These continue the CD_ prefix from the earlier block. CD_ARROW is a prefix of
        /// CD_ARROW_BUTTON.
        /// </summary>
        public const string CD_ARROW = "cd_arrow";
        public const string CD_ARROW_BUTTON = "cd_arrow_button";
        public const string CIRCLE65PX = "circle65px";
        public const string EXCHANGE_PLAYER = "exchange_player";
        /// <summary>
        /// Four IMG_CARDBG_ layer keys: ambient, backside, base and highlight.
        /// </summary>
        public const string IMG_CARDBG_AMBIENT = "img_cardbg_ambient";
        public const string IMG_CARDBG_BACKSIDE = "img_cardbg_backside";
        public const string IMG_CARDBG_BASE = "img_cardbg_base";
        public const string IMG_CARDBG_HIGHLIGHT = "img_cardbg_highlight";
        /// <summary>
        /// The INDICATOR_ pair differs only by green/grey.
        /// </summary>
        public const string INDICATOR_GREEN = "indicator_green";
        public const string INDICATOR_GREY = "indicator_grey";
        public const string INPUTBOX = "inputbox";
        /// <summary>
        /// LEAGUE_TENDENCY_ has down, stay and up. LEAGUE_AWARD_MONEY_BOTTOM has no siblings.
        /// </summary>
        public const string LEAGUE_AWARD_MONEY_BOTTOM = "league_award_money_bottom";
        public const string LEAGUE_TENDENCY_DOWN = "league_tendency_down";
        public const string LEAGUE_TENDENCY_STAY = "league_tendency_stay";
        public const string LEAGUE_TENDENCY_UP = "league_tendency_up";
        /// <summary>
        /// LOGO and LOGO_BALL are distinct from the numbered STANDARD_LOGO_ keys. "logo" is not a
        /// prefix of "standard_logo_…", so a prefix search on "logo" won't reach them.
        /// </summary>
        public const string LOGO = "logo";
        public const string LOGO_BALL = "logo_ball";
        /// <summary>
        /// Three PLAYER_CARD_ parts: bg, footer and header.
        /// </summary>
        public const string PLAYER_CARD_BG = "player_card_bg";
        public const string PLAYER_CARD_FOOTER = "player_card_footer";
        public const string PLAYER_CARD_HEADER = "player_card_header";
        public const string PLAYFIELD = "playfield";
        public const string PLAYSTYLE_GRADIENT = "playstyle_gradient";
        public const string PRESET_LOAD_ANIMATION = "preset_load_animation";
        public const string PRESET_SAVE_ANIMATION = "preset_save_animation";
        /// <summary>
        /// PROGRESS_ covers a bg/fg pair and left/right value keys.
        /// </summary>
        public const string PROGRESS_BG = "progress_bg";
        public const string PROGRESS_FG = "progress_fg";
        public const string PROGRESS_VALUE_LEFT = "progress_value_left";
        public const string PROGRESS_VALUE_RIGHT = "progress_value_right";
        /// <summary>
        /// The value keeps an upper-case "A" ("randomAward"). Code that derives keys by
        /// lower-casing constant names would produce "randomaward", and an ordinal, case-sensitive
        /// comparison would not treat the two as equal.
        /// </summary>
        public const string RANDOMAWARD = "randomAward";
        public const string SEARCH_BG = "search_bg";
        public const string SEARCH_CALLOUT = "search_callout";
        /// <summary>
        /// STEPPER_ has active, active_blue and inactive states, and three arrow sizes that are
        /// spelled out as large, medium and small rather than as _l/_s suffixes.
        /// </summary>
        public const string STEPPER_ACTIVE = "stepper_active";
        public const string STEPPER_ACTIVE_BLUE = "stepper_active_blue";
        public const string STEPPER_ARROW_LARGE = "stepper_arrow_large";
        public const string STEPPER_ARROW_MEDIUM = "stepper_arrow_medium";
        public const string STEPPER_ARROW_SMALL = "stepper_arrow_small";
        public const string STEPPER_INACTIVE = "stepper_inactive";
        /// <summary>
        /// VIEW_HEADER and WIDGET_HEADER are single keys ending in "_header".
        /// </summary>
        public const string VIEW_HEADER = "view_header";
        public const string WIDGET_HEADER = "widget_header";
        /// <summary>
        /// This starts a third alphabetical run, ending with UNION_BANK. Many keys here are single
        /// names used as they stand, mixed with numbered families.
        /// </summary>
        public const string BENDERBRAEU = "benderbraeu";
        public const string BOUNTY_PIRATE_TV = "bounty_pirate_tv";
        public const string CORINA_AQUA_NATURAL = "corina_aqua_natural";
        public const string CYBEAR_SOFTWARE_FACTORY = "cybear_software_factory";
        /// <summary>
        /// The GU_PREMIUM_ keys are declared in text order, so "_365" comes before "_90". The
        /// numeric suffix is written without padding, so "gu_premium_" + 30 gives "gu_premium_30".
        /// </summary>
        public const string GU_PREMIUM_14 = "gu_premium_14";
        public const string GU_PREMIUM_30 = "gu_premium_30";
        public const string GU_PREMIUM_365 = "gu_premium_365";
        public const string GU_PREMIUM_90 = "gu_premium_90";
        public const string ICAROS_SUN_POWER = "icaros_sun_power";
        public const string KICKSTARR_ENERGY_DRINK = "kickstarr_energy_drink";
        public const string NOSTROMO_SPACE_TRAVELS = "nostromo_space_travels";
        /// <summary>
        /// Three OFFER_ keys with different endings. OFFER_EVENT in the first block shares the
        /// prefix.
        /// </summary>
        public const string OFFER_GENERAL_SEASONPASS = "offer_general_seasonpass";
        public const string OFFER_PREMIUM_365_PLUS = "offer_premium_365_plus";
        public const string OFFER_PRESENT_BUNDLE_TELEKOM = "offer_present_bundle_telekom";
        public const string PROXON_SOLUTIONS = "proxon_solutions";
        public const string RAINBOW_NET = "rainbow_net";
        public const string SPIKE_SPLASH_ART = "spike_splash_art";
        /// <summary>
        /// These STAFF_ roles have both a _1 and a _2 key: assistant, coach, doctor, economist,
        /// fitness, goalkeeping, mental, physiotherapist, prmanager and youth. Mentor, salesmanager
        /// and supervisor keys exist only with _1. So "staff_coach_" + 2 → "staff_coach_2" exists,
        /// but "staff_supervisor_2" matches no constant.
        /// </summary>
        public const string STAFF_ASSISTANT_1 = "staff_assistant_1";
        public const string STAFF_ASSISTANT_2 = "staff_assistant_2";
        public const string STAFF_COACH_1 = "staff_coach_1";
        public const string STAFF_COACH_2 = "staff_coach_2";
        public const string STAFF_DOCTOR_1 = "staff_doctor_1";
        public const string STAFF_DOCTOR_2 = "staff_doctor_2";
        public const string STAFF_ECONOMIST_1 = "staff_economist_1";
        public const string STAFF_ECONOMIST_2 = "staff_economist_2";
        public const string STAFF_FITNESS_1 = "staff_fitness_1";
        public const string STAFF_FITNESS_2 = "staff_fitness_2";
        public const string STAFF_GOALKEEPING_1 = "staff_goalkeeping_1";
        public const string STAFF_GOALKEEPING_2 = "staff_goalkeeping_2";
        public const string STAFF_MENTAL_1 = "staff_mental_1";
        public const string STAFF_MENTAL_2 = "staff_mental_2";
        /// <summary>
        /// Six STAFF_MENTOR_ mood keys, each of the form "staff_mentor_" + mood + "_1". No _2 forms
        /// are declared for them.
        /// </summary>
        public const string STAFF_MENTOR_ANNOYED_1 = "staff_mentor_annoyed_1";
        public const string STAFF_MENTOR_DELIGHTED_1 = "staff_mentor_delighted_1";
        public const string STAFF_MENTOR_EXULTANT_1 = "staff_mentor_exultant_1";
        public const string STAFF_MENTOR_FRIENDLY_1 = "staff_mentor_friendly_1";
        public const string STAFF_MENTOR_SAD_1 = "staff_mentor_sad_1";
        public const string STAFF_MENTOR_SERIOUS_1 = "staff_mentor_serious_1";
        public const string STAFF_PHYSIOTHERAPIST_1 = "staff_physiotherapist_1";
        public const string STAFF_PHYSIOTHERAPIST_2 = "staff_physiotherapist_2";
        /// <summary>
        /// Seven STAFF_PLAYER_…_FRONT keys: assistant, coach, goalkeeping, mental, physiotherapist,
        /// prmanager and youth. Doctor, economist, fitness, salesmanager and supervisor have no
        /// _FRONT key, so a key built for them as "staff_player_" + role + "_front" matches nothing
        /// here.
        /// </summary>
        public const string STAFF_PLAYER_ASSISTANT_FRONT = "staff_player_assistant_front";
        public const string STAFF_PLAYER_COACH_FRONT = "staff_player_coach_front";
        public const string STAFF_PLAYER_GOALKEEPING_FRONT = "staff_player_goalkeeping_front";
        public const string STAFF_PLAYER_MENTAL_FRONT = "staff_player_mental_front";
        public const string STAFF_PLAYER_PHYSIOTHERAPIST_FRONT = "staff_player_physiotherapist_front";
        public const string STAFF_PLAYER_PRMANAGER_FRONT = "staff_player_prmanager_front";
        public const string STAFF_PLAYER_YOUTH_FRONT = "staff_player_youth_front";
        public const string STAFF_PRMANAGER_1 = "staff_prmanager_1";
        public const string STAFF_PRMANAGER_2 = "staff_prmanager_2";
        public const string STAFF_SALESMANAGER_1 = "staff_salesmanager_1";
        public const string STAFF_SUPERVISOR_1 = "staff_supervisor_1";
        public const string STAFF_YOUTH_1 = "staff_youth_1";
        public const string STAFF_YOUTH_2 = "staff_youth_2";
        /// <summary>
        /// Six STAR_PACKAGE_ sizes from xs to xxl, each ending in "_thumb". They are declared in
        /// text order (l, m, s, xl, xs, xxl), not by size.
        /// </summary>
        public const string STAR_PACKAGE_L_THUMB = "star_package_l_thumb";
        public const string STAR_PACKAGE_M_THUMB = "star_package_m_thumb";
        public const string STAR_PACKAGE_S_THUMB = "star_package_s_thumb";
        public const string STAR_PACKAGE_XL_THUMB = "star_package_xl_thumb";
        public const string STAR_PACKAGE_XS_THUMB = "star_package_xs_thumb";
        public const string STAR_PACKAGE_XXL_THUMB = "star_package_xxl_thumb";
        public const string TERANO_ADVENTURE_WEAR = "terano_adventure_wear";
        /// <summary>
        /// TROPHY_LEAGUE_ runs 01–09 zero-padded, then 1 unpadded, then 10–19. Formatting a number
        /// to two digits gives "07" → "trophy_league_07" and "12" → "trophy_league_12", but 1
        /// becomes "01" and hits TROPHY_LEAGUE_01, not TROPHY_LEAGUE_1. Unpadded single digits
        /// other than 1 match nothing. In text order "_1" sorts between "_09" and "_10", which is
        /// why it sits there.
        /// </summary>
        public const string TROPHY_LEAGUE_01 = "trophy_league_01";
        public const string TROPHY_LEAGUE_02 = "trophy_league_02";
        public const string TROPHY_LEAGUE_03 = "trophy_league_03";
        public const string TROPHY_LEAGUE_04 = "trophy_league_04";
        public const string TROPHY_LEAGUE_05 = "trophy_league_05";
        public const string TROPHY_LEAGUE_06 = "trophy_league_06";
        public const string TROPHY_LEAGUE_07 = "trophy_league_07";
        public const string TROPHY_LEAGUE_08 = "trophy_league_08";
        public const string TROPHY_LEAGUE_09 = "trophy_league_09";
        public const string TROPHY_LEAGUE_1 = "trophy_league_1";
        public const string TROPHY_LEAGUE_10 = "trophy_league_10";
        public const string TROPHY_LEAGUE_11 = "trophy_league_11";
        public const string TROPHY_LEAGUE_12 = "trophy_league_12";
        public const string TROPHY_LEAGUE_13 = "trophy_league_13";
        public const string TROPHY_LEAGUE_14 = "trophy_league_14";
        public const string TROPHY_LEAGUE_15 = "trophy_league_15";
        public const string TROPHY_LEAGUE_16 = "trophy_league_16";
        public const string TROPHY_LEAGUE_17 = "trophy_league_17";
        public const string TROPHY_LEAGUE_18 = "trophy_league_18";
        public const string TROPHY_LEAGUE_19 = "trophy_league_19";
        /// <summary>
        /// BASE_ covers only 2 and 3, and NR_ runs 2 through 8. Neither family has a 1, so a key
        /// built as "trophy_league_nr_" + 1 matches no constant.
        /// </summary>
        public const string TROPHY_LEAGUE_BASE_2 = "trophy_league_base_2";
        public const string TROPHY_LEAGUE_BASE_3 = "trophy_league_base_3";
        public const string TROPHY_LEAGUE_NR_2 = "trophy_league_nr_2";
        public const string TROPHY_LEAGUE_NR_3 = "trophy_league_nr_3";
        public const string TROPHY_LEAGUE_NR_4 = "trophy_league_nr_4";
        public const string TROPHY_LEAGUE_NR_5 = "trophy_league_nr_5";
        public const string TROPHY_LEAGUE_NR_6 = "trophy_league_nr_6";
        public const string TROPHY_LEAGUE_NR_7 = "trophy_league_nr_7";
        public const string TROPHY_LEAGUE_NR_8 = "trophy_league_nr_8";
        /// <summary>
        /// The four TROPHY_UNITED_ metals are listed in text order (bronze, gold, platin, silver).
        /// </summary>
        public const string TROPHY_UNITED_BRONZE = "trophy_united_bronze";
        public const string TROPHY_UNITED_GOLD = "trophy_united_gold";
        public const string TROPHY_UNITED_PLATIN = "trophy_united_platin";
        public const string TROPHY_UNITED_SILVER = "trophy_united_silver";
        public const string UNION_BANK = "union_bank";
        /// <summary>
        /// This IMG_ block is alphabetical. IMG_ is also used by IMG_CARDBG_ earlier, and seven of
        /// these keys match TAC_ endings.
        /// </summary>
        public const string IMG_CHANGE_TYPE = "img_change_type";
        public const string IMG_COMBO = "img_combo";
        public const string IMG_CONSTRUCTION_CREW = "img_construction_crew";
        public const string IMG_COUNTERATTACK = "img_counterattack";
        public const string IMG_COUPON_BG = "img_coupon_bg";
        public const string IMG_DEF_POWERPLAY = "img_def_powerplay";
        public const string IMG_DEFENCE = "img_defence";
        public const string IMG_ENCOURAGE_TALENT = "img_encourage_talent";
        /// <summary>
        /// IMG_FORM, IMG_FRESHNESS and IMG_STAMINA each have an IMG_INCREASE_ counterpart. Putting
        /// "increase_" after "img_" turns one into the other, as in "img_form" →
        /// "img_increase_form".
        /// </summary>
        public const string IMG_FORM = "img_form";
        public const string IMG_FRESHNESS = "img_freshness";
        public const string IMG_FULL_ATTACK = "img_full_attack";
        public const string IMG_FULL_DEFENCE = "img_full_defence";
        public const string IMG_GET_FREEKICKS = "img_get_freekicks";
        public const string IMG_GET_PENALTY = "img_get_penalty";
        public const string IMG_INCREASE_FORM = "img_increase_form";
        public const string IMG_INCREASE_FRESHNESS = "img_increase_freshness";
        public const string IMG_INCREASE_STAMINA = "img_increase_stamina";
        public const string IMG_INSTANT_HEAL = "img_instant_heal";
        public const string IMG_KICKNRUSH = "img_kicknrush";
        /// <summary>
        /// The loan keys use five suffixes: def, kep, mid, off and wng. IMG_TOP_LOAN_PLAYER_
        /// repeats the same five, so "img_loan_player_mid" pairs with "img_top_loan_player_mid".
        /// </summary>
        public const string IMG_LOAN_PLAYER_DEF = "img_loan_player_def";
        public const string IMG_LOAN_PLAYER_KEP = "img_loan_player_kep";
        public const string IMG_LOAN_PLAYER_MID = "img_loan_player_mid";
        public const string IMG_LOAN_PLAYER_OFF = "img_loan_player_off";
        public const string IMG_LOAN_PLAYER_WNG = "img_loan_player_wng";
        public const string IMG_LONG_CONTRACT = "img_long_contract";
        public const string IMG_NICKNAME = "img_nickname";
        public const string IMG_OVER_WING = "img_over_wing";
        public const string IMG_POWERPLAY = "img_powerplay";
        public const string IMG_PRESSING = "img_pressing";
        public const string IMG_REDUCE_INJURY = "img_reduce_injury";
        public const string IMG_REMOVE_BRUISED = "img_remove_bruised";
        public const string IMG_SQUAD_SPOT = "img_squad_spot";
        public const string IMG_STAMINA = "img_stamina";
        public const string IMG_TAKE_EASY = "img_take_easy";
        public const string IMG_TALENT = "img_talent";
        public const string IMG_TEAM_SPIRIT = "img_team_spirit";
        /// <summary>
        /// TOP_LOAN_ keys are "img_top_" + the loan key's tail. A suffix outside the five listed
        /// matches no constant in either family.
        /// </summary>
        public const string IMG_TOP_LOAN_PLAYER_DEF = "img_top_loan_player_def";
        public const string IMG_TOP_LOAN_PLAYER_KEP = "img_top_loan_player_kep";
        public const string IMG_TOP_LOAN_PLAYER_MID = "img_top_loan_player_mid";
        public const string IMG_TOP_LOAN_PLAYER_OFF = "img_top_loan_player_off";
        public const string IMG_TOP_LOAN_PLAYER_WNG = "img_top_loan_player_wng";
        public const string IMG_TRAINING_MATCH = "img_training_match";
        public const string IMG_UNITED_1ON1 = "img_united_1on1";
        public const string IMG_URGE_ON = "img_urge_on";
        public const string IMG_WHEEL_OF_FORTUNE = "img_wheel_of_fortune";
        public const string IMG_YOUTH_SCOUT = "img_youth_scout";
        /// <summary>
        /// Ten THUMB_ARENA_THEME_ keys, each "thumb_arena_theme_" plus one word. THEMES in the
        /// first block is a separate key.
        /// </summary>
        public const string THUMB_ARENA_THEME_ALPS = "thumb_arena_theme_alps";
        public const string THUMB_ARENA_THEME_CANYON = "thumb_arena_theme_canyon";
        public const string THUMB_ARENA_THEME_COUNTRY = "thumb_arena_theme_country";
        public const string THUMB_ARENA_THEME_DESERT = "thumb_arena_theme_desert";
        public const string THUMB_ARENA_THEME_ENDTIME = "thumb_arena_theme_endtime";
        public const string THUMB_ARENA_THEME_EVERGLADES = "thumb_arena_theme_everglades";
        public const string THUMB_ARENA_THEME_GARDEN = "thumb_arena_theme_garden";
        public const string THUMB_ARENA_THEME_SEA = "thumb_arena_theme_sea";
        public const string THUMB_ARENA_THEME_URBAN = "thumb_arena_theme_urban";
        public const string THUMB_ARENA_THEME_WOOD = "thumb_arena_theme_wood";
        /// <summary>
        /// The STANDARD_LOGO_ family has numbers 1 to 9, each with ground, pattern and shadow
        /// layers (twenty-seven keys). Logo 4, for example, uses "standard_logo_4_ground",
        /// "standard_logo_4_pattern" and "standard_logo_4_shadow". The numbers are single unpadded
        /// digits, unlike the trophy keys, so "standard_logo_04_ground" matches nothing.
        /// </summary>
        public const string STANDARD_LOGO_1_GROUND = "standard_logo_1_ground";
        public const string STANDARD_LOGO_1_PATTERN = "standard_logo_1_pattern";
        public const string STANDARD_LOGO_1_SHADOW = "standard_logo_1_shadow";
        public const string STANDARD_LOGO_2_GROUND = "standard_logo_2_ground";
        public const string STANDARD_LOGO_2_PATTERN = "standard_logo_2_pattern";
        public const string STANDARD_LOGO_2_SHADOW = "standard_logo_2_shadow";
        public const string STANDARD_LOGO_3_GROUND = "standard_logo_3_ground";
        public const string STANDARD_LOGO_3_PATTERN = "standard_logo_3_pattern";
        public const string STANDARD_LOGO_3_SHADOW = "standard_logo_3_shadow";
        public const string STANDARD_LOGO_4_GROUND = "standard_logo_4_ground";
        public const string STANDARD_LOGO_4_PATTERN = "standard_logo_4_pattern";
        public const string STANDARD_LOGO_4_SHADOW = "standard_logo_4_shadow";
        public const string STANDARD_LOGO_5_GROUND = "standard_logo_5_ground";
        public const string STANDARD_LOGO_5_PATTERN = "standard_logo_5_pattern";
        public const string STANDARD_LOGO_5_SHADOW = "standard_logo_5_shadow";
        public const string STANDARD_LOGO_6_GROUND = "standard_logo_6_ground";
        public const string STANDARD_LOGO_6_PATTERN = "standard_logo_6_pattern";
        public const string STANDARD_LOGO_6_SHADOW = "standard_logo_6_shadow";
        public const string STANDARD_LOGO_7_GROUND = "standard_logo_7_ground";
        public const string STANDARD_LOGO_7_PATTERN = "standard_logo_7_pattern";
        public const string STANDARD_LOGO_7_SHADOW = "standard_logo_7_shadow";
        public const string STANDARD_LOGO_8_GROUND = "standard_logo_8_ground";
        public const string STANDARD_LOGO_8_PATTERN = "standard_logo_8_pattern";
        public const string STANDARD_LOGO_8_SHADOW = "standard_logo_8_shadow";
        public const string STANDARD_LOGO_9_GROUND = "standard_logo_9_ground";
        public const string STANDARD_LOGO_9_PATTERN = "standard_logo_9_pattern";
        public const string STANDARD_LOGO_9_SHADOW = "standard_logo_9_shadow";
        /// <summary>
        /// The two emblem keys have no number and no layer suffix, so they fall outside the
        /// numbered pattern above.
        /// </summary>
        public const string STANDARD_LOGO_EMBLEM_BALL = "standard_logo_emblem_ball";
        public const string STANDARD_LOGO_EMBLEM_GU = "standard_logo_emblem_gu";
        /// <summary>
        /// JERSEY_ A and S patterns each run 1 to 8, built as "jersey_" + letter + digit +
        /// "_pattern". For example "jersey_s3_pattern". JERSEY_AO, JERSEY_COLLAR and JERSEY_GROUND
        /// sit between the two sets only because of text order; JERSEY_AO begins with "jersey_a"
        /// but is not a numbered pattern.
        /// </summary>
        public const string JERSEY_A1_PATTERN = "jersey_a1_pattern";
        public const string JERSEY_A2_PATTERN = "jersey_a2_pattern";
        public const string JERSEY_A3_PATTERN = "jersey_a3_pattern";
        public const string JERSEY_A4_PATTERN = "jersey_a4_pattern";
        public const string JERSEY_A5_PATTERN = "jersey_a5_pattern";
        public const string JERSEY_A6_PATTERN = "jersey_a6_pattern";
        public const string JERSEY_A7_PATTERN = "jersey_a7_pattern";
        public const string JERSEY_A8_PATTERN = "jersey_a8_pattern";
        public const string JERSEY_AO = "jersey_ao";
        public const string JERSEY_COLLAR = "jersey_collar";
        public const string JERSEY_GROUND = "jersey_ground";
        public const string JERSEY_S1_PATTERN = "jersey_s1_pattern";
        public const string JERSEY_S2_PATTERN = "jersey_s2_pattern";
        public const string JERSEY_S3_PATTERN = "jersey_s3_pattern";
        public const string JERSEY_S4_PATTERN = "jersey_s4_pattern";
        public const string JERSEY_S5_PATTERN = "jersey_s5_pattern";
        public const string JERSEY_S6_PATTERN = "jersey_s6_pattern";
        public const string JERSEY_S7_PATTERN = "jersey_s7_pattern";
        public const string JERSEY_S8_PATTERN = "jersey_s8_pattern";
        /// <summary>
        /// PLAYER_SILHOUETTE is a single key that continues the PLAYER_ prefix used in earlier
        /// blocks.
        /// </summary>
        public const string PLAYER_SILHOUETTE = "player_silhouette";
        /// <summary>
        /// BOOSTERPACK_ keys are alphabetical up to BOOSTERPACK_SHADOW. The pack keys share only
        /// the "boosterpack_" prefix; OFFER_ packs add "offer_" after it.
        /// </summary>
        public const string BOOSTERPACK_ACTION = "boosterpack_action";
        public const string BOOSTERPACK_AMBIENT = "boosterpack_ambient";
        public const string BOOSTERPACK_EASTER = "boosterpack_easter";
        public const string BOOSTERPACK_EMFINAL2016PACK = "boosterpack_emfinal2016pack";
        public const string BOOSTERPACK_EMSTART2016PACK = "boosterpack_emstart2016pack";
        public const string BOOSTERPACK_ENGLANDPACK = "boosterpack_englandpack";
        public const string BOOSTERPACK_FRANCEPACK = "boosterpack_francepack";
        public const string BOOSTERPACK_GERMANYPACK = "boosterpack_germanypack";
        public const string BOOSTERPACK_ITALYPACK = "boosterpack_italypack";
        public const string BOOSTERPACK_MADRIDDERBYPACK = "boosterpack_madridderbypack";
        public const string BOOSTERPACK_MASTERS = "boosterpack_masters";
        public const string BOOSTERPACK_OFFER_NEWYEARPACK = "boosterpack_offer_newyearpack";
        /// <summary>
        /// Boosterpack rarity uses standard, uncommon, rare and ultrarare. "standard" matches the
        /// CATEGORY_ set, and "ultrarare" matches the LIVETICKER_ set.
        /// </summary>
        public const string BOOSTERPACK_RARITY_RARE = "boosterpack_rarity_rare";
        public const string BOOSTERPACK_RARITY_STANDARD = "boosterpack_rarity_standard";
        public const string BOOSTERPACK_RARITY_ULTRARARE = "boosterpack_rarity_ultrarare";
        public const string BOOSTERPACK_RARITY_UNCOMMON = "boosterpack_rarity_uncommon";
        public const string BOOSTERPACK_SHADOW = "boosterpack_shadow";
        /// <summary>
        /// Alphabetical order restarts here with BOOSTERPACK_COLOR, and the later pack keys follow
        /// in their own text order. Since declaration order has no run-time effect, this only
        /// changes where a reader finds a key.
        /// </summary>
        public const string BOOSTERPACK_COLOR = "boosterpack_color";
        public const string BOOSTERPACK_OFFER_SEASONFINISHPACK = "boosterpack_offer_seasonfinishpack";
        public const string BOOSTERPACK_OFFER_WINTERPACK = "boosterpack_offer_winterpack";
        public const string BOOSTERPACK_OFFER_XMASPACK = "boosterpack_offer_xmaspack";
        public const string BOOSTERPACK_POLANDPACK = "boosterpack_polandpack";
        public const string BOOSTERPACK_PORTUGALPACK = "boosterpack_portugalpack";
        public const string BOOSTERPACK_RELEGATION = "boosterpack_relegation";
        public const string BOOSTERPACK_SPAINPACK = "boosterpack_spainpack";
        public const string BOOSTERPACK_T_ONLINE = "boosterpack_t_online";
        public const string BOOSTERPACK_TALENT = "boosterpack_talent";
        public const string BOOSTERPACK_TURKEYPACK = "boosterpack_turkeypack";
        public const string BOOSTERPACK_YOUTH = "boosterpack_youth";
    }
}
