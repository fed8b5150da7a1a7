/// <summary>
/// Tai xiu pot ids 1..9.
/// </summary>
public enum Aspot
{
    TAI = 1,
    XIU,
    BO_BA,
    TAM_PHA,
    TAM_MOI,
    TAI_LE,
    TAI_CHAN,
    XIU_LE,
    XIU_CHAN
}
