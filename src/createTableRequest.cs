/*
 * Settings for a new table: name, password, streamer, bet range, player cap, chip type, buy-in and
 * quick play.
 */
using System;

[Serializable]
public class createTableRequest
{
    public string name;
    public string password;
    public int streamer_id;
    public int min_bet;
    public int max_bet;
    public int max_player;
    public int chip_type;
    public int buyin_amount;
    public bool quick_play;
}
