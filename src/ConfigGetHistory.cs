/// <summary>
/// Numbers ten history categories, 0 to 9, from endMatch to daily_task.
/// </summary>
public enum ConfigGetHistory
{
    endMatch = 0,
    cashout = 1,
    register = 2,
    gift_code = 3,
    invite_facebook = 4,
    change_bonus = 5,
    login = 6,
    claim_reward = 7,
    achivement = 8,
    daily_task = 9
}
