using System;

/// <summary>A reward the gold can be cashed out for (REWARD_LIST); gold is its price.</summary>
[Serializable]
public class CashoutProduct
{
    public int id;
    public string name;
    public int gold;
}
