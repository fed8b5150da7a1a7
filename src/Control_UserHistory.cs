/*
 * Row component exposing six Text labels for one user history entry, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Control_UserHistory : MonoBehaviour
{
  public Text Label_Id;
  public Text Label_Time;
  public Text Label_Bet;
  public Text Label_Total;
  public Text Label_Win;
  public Text Label_Des;
}
