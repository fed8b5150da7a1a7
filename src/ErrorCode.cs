/// <summary>
/// Result codes of login, register and forgot-password answers (socket AUTH result or HTTP JSON status).
/// </summary>
public static class ErrorCode
{
    public const int SUCCESS = 0;
    public const int LOGIN_FAIL = 1;
    public const int ACCOUNT_LOCK = 3;
    public const int USER_EXIST = 5;
    public const int REGISTER_FAIL = 6;
    public const int PASSWORD_CONDITION = 7;
    public const int PASSWORD_SAME_USERNAME = 9;
    public const int USER_NOT_EXIST = 11;
    public const int USERNAME_CONDITION = 19;
    public const int FORGOT_PASSWORD_NULL_MOBILE = 20;
    public const int FORGOT_PASSWORD_WRONG_MOBILE = 21;
    public const int PASSWORD_CONTAINS_USERNAME = 23;
    public const int DANGER_FRAUD = 25;
    public const int ALREADY_LOGIN = 42;
    public const int CONNECT_FAIL = 100;
    public const int CREATING_CASH_USER = 101;
}
