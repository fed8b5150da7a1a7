using System;

/// <summary>
/// Values 0 to 2 are explicit, so reordering members keeps their numbers.
/// </summary>
[Serializable]
public enum CASINOGameType
{
    XOCDIA = 0,       // game xoc dia
    BAUCUA = 1,       // bau cua
    TAIXIU = 2        // tai xiu
}
