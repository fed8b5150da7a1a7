using UnityEngine;
using UnityEngine.UI;

/// <summary>One row of the per-game stats on the profile screen; usercp fills it.</summary>
public class melderia_stat : MonoBehaviour
{
    public Image gameIcon;
    public Text gameName;
    public int level;
    public Text levelCount, winCount, loseCount;
    public Image statIcon1, statIcon2, statIcon3;
}
