/// <summary>
/// Shared integer codes for logins, game states, minigames and the server's request, notification,
/// peer and response messages, plus UI and connection enums. Many enums pin explicit values and let
/// later members count up from them, so inserting a member mid-run shifts every following value.
/// Numbers recur across enums: 23 and 24 are subscribe and unsubscribe room in several of them, and
/// 96 is the Tai Xiu code in MINIGAME, MINIGAME_ID and WarpRequestTypeCode. LoginType starts at 1,
/// so its default value 0 names no member.
/// </summary>
public enum LoginType
{
    USER_PASS = 1,
    FACEBOOK = 2,
    REGISTER = 3,
    FORGET_PASS = 4,
    QUICK_LOGIN = 5
}
/// <summary>
/// Serializable enum numbered SORTING 0, SORTED 1, COMPARE 2 in declared order.
/// </summary>
[System.Serializable]
public enum MAUBINH_State
{
    SORTING,
    SORTED,
    COMPARE
}
/// <summary>
/// No member is 0, so default(MINIGAME) names nothing; several values match WarpRequestTypeCode
/// numbers.
/// </summary>
public enum MINIGAME
{
    UNSUB = 6,
    SUBSCRIBE_ROOM = 23,
    UNSUBSCRIBE_ROOM = 24,
    START_MATCH = 202,
    GET_JACKPOT_HISTORY = 221,
    /// <summary>
    /// Implicitly 222, one past GET_JACKPOT_HISTORY's 221.
    /// </summary>
    GET_USER_HISTORY,
    TAIXIU_NHACAI = 96,
    /// <summary>
    /// Counts on from TAIXIU_NHACAI's 96: LOC_XOAY is 97 and BAO_CAO 98.
    /// </summary>
    LOC_XOAY,
    BAO_CAO,
}
public enum MINIGAMETAIXIU
{
    /// <summary>
    /// UPDATE_INFO, START_MATCH, END_MATCH and UNSUB take 1, 2, 3 and 6, the same numbers as the
    /// first four TaiXiuNotifyType members.
    /// </summary>
    UPDATE_INFO = 1,
    START_MATCH,
    END_MATCH,
    UNSUB = 6,
    ADD_BET = 214
}
public enum MINIGAME_ID
{
    /// <summary>
    /// MINI_SPIN and MINI_POKER follow as 97 and 98; NONE is pinned to 0 and so is the default.
    /// </summary>
    MINI_TAIXIU = 96,
    MINI_SPIN,
    MINI_POKER,
    NONE = 0
}
public enum MessageType
{
    NORMAL,
    CLAIMABLE,
}
public enum OSNotificationPermission
{
    NotDetermined,
    Authorized,
    Denied
}
public enum SortingType
{
    ByCard,
    ByFace
}
internal enum SoundType
{
    S16N,
}
public enum SystemMessageType
{
    /// <summary>
    /// ALL_MESSAGE sits at -1, so PROMOTION_MESSAGE restarts at 0 and HEADLINE_MESSAGE is 3.
    /// </summary>
    ALL_MESSAGE = -1,
    PROMOTION_MESSAGE,
    ADMIN_MESSAGE,
    RULES_MESSAGE,
    HEADLINE_MESSAGE
}
[System.Serializable]
public enum TaiXiuGameState
{
    /// <summary>
    /// Negative values cover stopped and unknown states; DEAL restarts at 0, giving BET 1, SELL_POT
    /// 2, OPENING_RESULT 3, END 4, CALCULATE 5.
    /// </summary>
    UNKNOW = -3,
    STREAMER_STOP = -2,
    STOP = -1,
    DEAL,
    BET,
    SELL_POT,
    OPENING_RESULT,
    END,
    CALCULATE
}
public enum TaiXiuNotifyType
{
    UPDATE_INFO = 1,
    START_MATCH,
    END_MATCH,
    UNSUBSCRIBE = 6,
    PAYBACK
}
public enum TaiXiuRequestType
{
    SUBSCRIBE = 23,
    ADD_BET = 214,
    CLEAR_BET = 219,
    GET_USER_HISTORY = 222,
    GET_TOP_USERS,
}
public enum ToastType
{
    BLACK,
    RED,
    YELLOW,
    GREEN
}
public enum UpdateMoneyTypeCode
{
    CC,
    SMS,
    CARD,
    IAP,
    ADMIN,
    BONUS,
    VIDEO_ADS,
    INVITE_FB,
    TRANSFER_GOLD,
    TRANSFER_GOLD_KOIN,
    MESSAGE_CLAIM,
    IGAME_CHARGING,
    BY_GIFT_CODE
}
public enum WarpConnectionState
{
    CONNECTED,
    CONNECTING,
    DISCONNECTED,
    DISCONNECTING,
    RECOVERING,
    RECOVERED,
}
public enum WarpContentTypeCode
{
    FLAT_STRING,
    BINARY,
    JSON,
    MESSAGE_PACK
}
public enum WarpMessageTypeCode
{
    REQUEST,
    RESPONSE,
    UPDATE,
}
public enum WarpNotifyTypeCode
{
    JOIN_ROOM = 1,
    LEAVE_ROOM,
    ADD_FRIENDS,
    SEND_MESSAGE,
    KICK_USER,
    START_MATCH,
    SET_READY,
    UPDATE_MONEY,
    ROOM_OWNER_CHANGED,
    END_MATCH,
    SUBMIT_TURN,
    PASS_TURN,
    SET_TURN,
    /// <summary>
    /// Explicit 14 equals what counting from JOIN_ROOM would give, so it changes nothing.
    /// </summary>
    ACTIONS_IN_LOBBY = 14,
    SET_UNREADY,
    CHIP_CHANGE,
    PASS_OWNER,
    USER_SUBSCRIBE_ROOM,
    USER_UNSUBSCRIBE_ROOM,
    CHAT_NOTIFICATION,
    INVITE_TO_PLAY,
    WHITE_WIN,
    /// <summary>
    /// Pinned to 23 right after WHITE_WIN's implicit 22; the run then counts to RED_ALERT at 28.
    /// </summary>
    SUBSCRIBER_TO_PLAYER = 23,
    ROOM_INFO_CHANGE,
    GENERAL_MESSAGE_NOTIFICATION,
    REQUEST_TURN,
    CANCEL_TURN,
    RED_ALERT,
    /// <summary>
    /// Jumps to 46; NOTIFY_SESSION_EXPIRED is 47 and 48 has no member.
    /// </summary>
    BONUS_INFO = 46,
    NOTIFY_SESSION_EXPIRED,
    NEW_CHAT_NOTIFICATION = 49,
    LEVEL_UP,
    DAILY_MISSION_COMPLETE,
    ACHIEVEMENT_UNLOCK,
    WORLD_CHAT_NOTIFICATION,
    CLAIM_BONUS,
    TAI_XIU = 59,
    NOTIFY_HEADLINE_MESSAGE,
    NOTIFY_MINI_ROOM_CHANGED = 62,
    NOTIFY_ROOMTYPE_CHANGED = 71,
    NOTIFY_STREAMER_ONLINE = 1001,
    NOTIFY_CREATE_TABLE,
}
public enum WarpPeerTypeCode
{
    UPDATE_SHOULD_PLAY = 1,
    UPDATE_BUY_IN,
    CREATE_ROOM_INVALID_BUYIN_AMT = 52,
    PEER_DONOTALLOW_STATE = 60,
    ROOM_DONOT_ACCEPT_BET = 81,
    OWNER_SELL_POT = 227,
    /// <summary>
    /// USER_BUY_POT is 228; OWNER_RETURN_POT counts to 232, so the explicit 233 below continues the
    /// run.
    /// </summary>
    USER_BUY_POT,
    USER_EAT_BET = 231,
    OWNER_RETURN_POT,
    OWNER_BET_POT = 233
}
public enum WarpRequestTypeCode
{
    /// <summary>
    /// AUTH 1 through GET_CONFIG 8; 9 is skipped by the explicit JOIN_LOBBY.
    /// </summary>
    AUTH = 1,
    REGISTER,
    FORGOT_PASSWORD,
    SIGNOUT,
    GET_USER_INFO,
    UPDATE_AVATAR,
    CLAIM_REWARD,
    GET_CONFIG,
    JOIN_LOBBY = 10,
    SUBSCRIBE_LOBBY,
    UNSUBSCRIBE_LOBBY,
    LEAVE_LOBBY,
    LIST_LOBBIES,
    GET_LIVE_LOBBY_INFO,
    GET_LOBBY_SUBSCRIBERS,
    GET_STREAMER_BY_GAME,
    LIST_ROOM,
    JOIN_ROOMTYPE,
    CREATE_ROOM,
    GET_ROOM_CONFIG,
    JOIN_ROOM,
    /// <summary>
    /// SUBSCRIBE_ROOM and UNSUBSCRIBE_ROOM land on 23 and 24, matching MINIGAME and
    /// TaiXiuRequestType.SUBSCRIBE.
    /// </summary>
    SUBSCRIBE_ROOM,
    UNSUBSCRIBE_ROOM,
    LEAVE_ROOM,
    CHAT,
    GET_ROOMS,
    UPDATE_PEERS,
    GET_ROOM_INFO,
    SEND_KEEP_ALIVE,
    UPDATE_STATE,
    ROOMTYPE_UPDATE_STREAM_URL,
    GET_HISTORY_GOLD,
    /// <summary>
    /// GET_HISTORY_KOIN is 34; 35 to 39 are unassigned before GET_USER_ACHIEVEMENT at 40.
    /// </summary>
    GET_HISTORY_KOIN,
    GET_USER_ACHIEVEMENT = 40,
    ADD_FRIENDS,
    GET_FRIENDS,
    SEND_MESSAGE,
    GET_MESSAGES,
    UPDATE_MESSAGE,
    CHANGE_PASS,
    UPDATE_INFO,
    CHANGE_OWNER,
    READ_MESSAGE,
    DELETE_MESSAGES,
    INVITE_TO_PLAY,
    UPDATE_ROOM_INFO,
    GET_SYSTEM_MESSAGE,
    GET_SMS_CONFIG,
    CARD_TOPUP,
    GET_KOIN_EXCHANGE,
    VERSION_CONFIGURE,
    BUY_COIN,
    SELL_COIN,
    CURRENT_COIN,
    TOP_USERS,
    TOP_LEVEL_BY_GAME,
    CHECK_SPEED,
    EMOTION,
    GET_USER_STAT,
    GET_DAILY_MISSION,
    GET_DAILY_BONUS,
    GET_ACHIEVEMENT_BONUS,
    GET_USER_MESSAGE_COUNT,
    CURRENT_DAILY_LOGIN,
    PROMOTION_CONFIGURE,
    FEEDBACK,
    GLOBAL_CHAT,
    SCRATCH_LOTTERY,
    LINK_FB = 76,
    LINK_ACC,
    VIP_SETTING,
    EXCHANGE_REWARD,
    IAP_TOPUP,
    INVITE_FB,
    FREE_CHIP_CFG,
    DELETE_FRIEND,
    GET_TOP_ALLLEVEL,
    CHAT_LOBBY,
    GOLD_TO_KOIN,
    CASHOUT,
    UPDATE_MOBILE,
    TOP_GOLD,
    PAYMENT_HISTORY,
    CASHOUT_HISTORY,
    REWARD_LIST,
    LIST_GAMES,
    SUBSCRIBE_GAME,
    UNSUBSCRIBE_GAME,
    /// <summary>
    /// Implicitly 96, one past UNSUBSCRIBE_GAME's 95.
    /// </summary>
    TAI_XIU,
    LOTTERY = 99,
    FOOTBALL,
    TRANSFER_GOLD,
    GIFT_CODE = 103,
    GET_CARD_PROVIDER_CONFIG,
    USER_PROFILE_UPDATE_SECOND_PASSWORD = 106,
    TRANSFER_SECOND_GOLD,
    UNLOCK_BY_SECOND_PASSWORD,
    DONATE_STREAMER = 115,
    KICK_USER = 200,
    SET_READY,
    START_MATCH,
    SET_UNREADY = 205,
    GET_PLAYERS_IN_ROOM = 220,
    /// <summary>
    /// START_SLOT_MACHINE to RESULT_SLOT_MACHINE run 221 to 224, overlapping MINIGAME's 221 and
    /// 222.
    /// </summary>
    START_SLOT_MACHINE,
    RESULT_DOUBLE_WINNING,
    START_DOUBLE_WINNING,
    RESULT_SLOT_MACHINE
}
public enum WarpResponseResultCode
{
    /// <summary>
    /// Only SUCCESS is 0; CAPTCHA_INVALID is negative and every other code is positive.
    /// </summary>
    CAPTCHA_INVALID = -1,
    SUCCESS = 0,
    AUTH_ERROR = 1,
    INVALID_SESSION,
    USER_IS_LOCK,
    BAD_REQUEST,
    REG_USER_EXIST,
    UNKNOWN_ERROR,
    REG_PASS_LEN_WRONG,
    OLD_NEW_EQ_WRONG,
    REG_USER_EQ_PASS,
    REG_OLD_PASS_WRONG,
    INVALID_USER,
    ROOM_STARTED,
    NOT_ROOM_OWNER,
    NOT_IN_THE_ROOM,
    INVALID_CHIP,
    INVALID_MAX_PLAYER,
    INVALID_ROOM_NAME,
    INVALID_PASSWORD,
    INVALID_REG_USERNAME,
    NO_MOBILE_NUMBER,
    MOBILE_NOT_EQUAL,
    INVALID_CHIP_MAX_BET,
    /// <summary>
    /// 23 has no member: INVALID_CHIP_MAX_BET is 22 and this is pinned at 24.
    /// </summary>
    INVALID_CHIP_MIN_BET = 24,
    INVALID_MAX_USER_PER_DEVICE,
    INVALID_CLAIM_VALUE,
    ALREADY_CLAIMED,
    INVALID_USERNAME,
    INVALID_GOLD,
    INVALID_PROVIDER,
    INVALID_BALANCE,
    /// <summary>
    /// 32 is unassigned; the run from 33 ends at GIFT_CODE_USED 44.
    /// </summary>
    TRANSFER_IN_PLAY_MOD = 33,
    TRANSFER_SMALLER_MIN_VALUE,
    TRANSFER_OVER_MAX_VALUE,
    CASHOUT_LOCKED,
    CASHOUT_ITEM_NOT_EXIST,
    CASHOUT_OVER_AMOUNT_DAY,
    CASHOUT_OVER_USER_AMOUNT_DAY,
    CASHOUT_SMALLER_MIN_VALUE,
    CASHOUT_OVER_MAX_VALUE,
    USER_LOGGED,
    GIFT_CODE_NOT_EXITS,
    GIFT_CODE_USED,
    INVALID_CARD_PROVIDER = 55,
    COULD_NOT_UPDATE_PEER = 60,
    OWNER_NOT_ENOUGH_CHIP,
    STREAMER_NOT_ONLINE,
    CASINO_GAME_NO_MORE_BET,
    CASINO_INVALID_CHIP_MAX_BET,
    CASINO_OWNER_DISCONNECTED,
    NOT_USER_CHIP,
    CASINO_CANNOT_SET_BET_ON_SAME_CAT,
    JOIN_ROOM_NOT_ENOUGH_MONEY = 70,
    TABLE_IS_FULL,
    INVALID_TABLE_PASSWORD = 73,
    INVALID_NOT_AGENCY = 82,
    NOT_SECOND_PASS = 83,
    /// <summary>
    /// No codes lie between 83 and 100; the last two are set explicitly.
    /// </summary>
    NOT_INTERNET_CONNECTION = 100,
    USER_IN_GAME = 101,
}
