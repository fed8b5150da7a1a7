/// <summary>
/// Enum holding one code, SLOT_UPDATE_JACKPOT, fixed at 63.
/// </summary>
public enum SlotNotifyGameString
{
    SLOT_UPDATE_JACKPOT = 63
}
