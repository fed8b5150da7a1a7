/*
 * Serializable room state: id, chip type, minimum bet, state, countdown, play flag, owner, slots
 * and vi.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RoomInfo
{
    public int id;
    public int chipType;
    public int minBet;
    public int state;
    public int timeCountDown;
    public bool shouldPlay;
    public UserData ownerUser;
    public List<Slot> slots;
    public CasinoVi vi;
}
