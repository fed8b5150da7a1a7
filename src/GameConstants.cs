public static class GameConstants
{
    public const int LOGIN_USERNAME = 1;
    public const int LOGIN_FACEBOOK = 2;
    public const int LOGIN_QUICK = 5;

    public const int CHIP_TYPE_GOLD = 1;

    // Xoc dia doors: even, odd and the four side doors.
    public const int CHAN = 1;
    public const int LE = 2;
    public const int SAP_0 = 3;
    public const int SAP_1 = 4;
    public const int SAP_2 = 5;
    public const int SAP_3 = 6;
}
