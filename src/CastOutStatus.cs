/// <summary>
/// NEW is 0, so an uninitialised value reads as NEW.
/// </summary>
public enum CastOutStatus
{
    NEW = 0,    // Init
    ACCEPT = 1, // Da duoc accept
    RECEIVE = 2,// Da duoc nhan
    REJECT = 3, // Bi tu choi
    ERROR = 4   // Co loi xay ra
}
