/*
 * Says whether content is shown as plain text (0) or as a link (1).
 */
using UnityEngine;


public enum ContenDisplayType
{
    TEXT = 0,
    LINK = 1
}
