/*
 * Game-specific response result codes for LIENG, PHOM and XOCDIA, kept beside the shared
 * WarpResponseResultCode.
 */
using UnityEngine;


public enum GameWarpResponseResultCode_LIENG
{
    INVALID_MAX_BET = 22
}

public enum GameWarpResponseResultCode_PHOM
{
    TAKE_CARD_FIRST = 20,
    CANNOT_TAKE_CARD = 209
}

public enum GameWarpResponseResultCode_XOCDIA
{
    INVALID_CHIP = 15,
    ROOM_STARTED = 12
}
