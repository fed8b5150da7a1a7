/// <summary>
/// BACAY request codes: submit a turn (204) and set a bet (214).
/// </summary>
public enum GameRequestTypesCode_BACAY
{
    SUBMIT_TURN = 204,
    USER_SET_BET = 214

}
