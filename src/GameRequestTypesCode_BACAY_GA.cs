/// <summary>
/// BACAY_GA request codes, with the same values as BACAY's: 204 and 214.
/// </summary>
public enum GameRequestTypesCode_BACAY_GA
{
    SUBMIT_TURN = 204,
    USER_SET_BET = 214
}
