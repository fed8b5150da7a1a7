/// <summary>
/// BAUCUA request codes for setting a bet (214) and clearing bets (219).
/// </summary>
public enum GameRequestTypesCode_BAUCUA
{
    USER_SET_BET = 214,
    USER_CLEAR_BET = 219
}
