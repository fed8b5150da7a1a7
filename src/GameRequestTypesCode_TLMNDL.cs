/// <summary>
/// TLMNDL request codes, equal to TLMN's: pass is 203 and submit is 204.
/// </summary>
public enum GameRequestTypesCode_TLMNDL
{
    PASS_TURN = 203,
    SUBMIT_TURN = 204
}
