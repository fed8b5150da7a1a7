using System;

/// <summary>
/// A player's per-pot amounts in a casino room: bets on pots 1..9, pots bought and pots eaten.
/// </summary>
[Serializable]
public class Properties
{
    public int pot_bet_1;
    public int pot_bet_2;
    public int pot_bet_3;
    public int pot_bet_4;
    public int pot_bet_5;
    public int pot_bet_6;
    public int pot_bet_7;
    public int pot_bet_8;
    public int pot_bet_9;
    public long pot_buy_1;
    public long pot_buy_2;
    public long pot_eat_1;
    public long pot_eat_2;
}
