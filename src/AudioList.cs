/*
 * Names the sound clips used by the game; no values are given, so each name's integer is its
 * position, starting at 0.
 */
using UnityEngine;

/// <summary>
/// Adding or reordering names shifts the integers of all later names.
/// </summary>
public enum AudioList {
	xocdia, datcuoc, mobat, khongdo, motdo, haido, bado, bondo, banchan, banle, chanthua, lethua, duoichan, duoile, duoisap0, duoisap1, duoisap3, duoisap4, mobatIngame, dropcoin, win, lost, sap0, sap1, sap2, sap3, sap4, mot, hai, ba, bon, nam, sau, bo3dongnhat1, bo3dongnhat2, bo3dongnhat3, bo3dongnhat4, bo3dongnhat5, bo3dongnhat6, notai11, notai12, notai13, notai14, notai15, notai16, notai17, notai18, noxiu3, noxiu4, noxiu5, noxiu6, noxiu7, noxiu8, noxiu9, noxiu10
}
