/// <summary>
/// Values 0 to 4 are explicit. default(ConfigType) is RATE_GOLD_KOIN.
/// </summary>
public enum ConfigType
{
    RATE_GOLD_KOIN = 0, // Ty le doi the
    REWARD_CONFIG = 1, // Ty le the thuong
    TRANSFER_GOLD = 2, // Ty le doi vang
    CASHOUT_CHANNEL= 3, // Danh sach kenh rut tien
    CREATE_ROOM_RULE= 4,
}
