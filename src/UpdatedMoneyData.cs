/*
 * Reports a money total, the change, and type and chip-type codes.
 */
using System;

[Serializable]
public class UpdatedMoneyData {
    public int total;
    public int change;
    public int type;
    public int chipType;
}
