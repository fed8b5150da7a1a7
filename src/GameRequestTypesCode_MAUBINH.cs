/// <summary>
/// MAUBINH request codes to submit a suite (211) or to cancel it (218).
/// </summary>
public enum GameRequestTypesCode_MAUBINH
{
    SUBMIT_SUITE = 211,
    CANCEL_SUBMIT_SUITE = 218
}
