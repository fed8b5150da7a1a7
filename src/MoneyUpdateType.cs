/// <summary>
/// UPDATE_MONEY is the notify code; the others are values of UpdatedMoneyData.type.
/// </summary>
public enum MoneyUpdateType
{
    UPDATE_MONEY = 8,

    SMS_TOPUP = 1,
    CARD_TOPUP = 2,
    IAP_TOPUP = 3,
    TOPUP_BY_ADMIN = 4,
    DAILY_BONUS = 5,
    VIDEO_REWARD = 6,
    INVITE_REWARD = 7,
    TRANSFER_FROM_OTHERS = 8,
    GIRT_REWARD = 12
}
