/*
 * Serializable type with no fields, so JsonUtility writes it as an empty object.
 */
using System;

[Serializable]
public class TranferSecondGoldRequest
{
}
