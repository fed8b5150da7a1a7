/// <summary>
/// Set bet 214 and clear bet 219 match BAUCUA. The seat and owner actions are 224 to 226.
/// </summary>
public enum GameRequestTypesCode_XOCDIA
{
    USER_SET_BET    = 214,
    USER_CLEAR_BET  = 219,
    USER_SIT_DOWN   = 224, // ngoi vao san
    USER_TAKE_OWNER = 225, // lam chu san
    USER_PASS_OWNER = 226, // bo san
    OWNER_SELL_POT  = 227, // bat phien
    USER_BUY_POT    = 228, // mua phien
    OWNER_TAKE_ALL  = 228, // an tien cuoc

}
