/*
 * Marks a chat entry as text (1) or emotion (2); 0 names neither.
 */
using UnityEngine;

public enum CHATTYPE
{
    CHAT = 1,
    EMOTION = 2

}
