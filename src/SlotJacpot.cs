/*
 * Pairs a jackpot amount with the id of its room.
 */
using System;

[Serializable]
public class SlotJacpot {
    public int jackpot;
    public int roomId;
}
