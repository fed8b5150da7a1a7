/*
 * Codes for the kinds of reward claims, numbered from 0 to 3.
 */
using UnityEngine;

public enum ClaimType
{
	CONSECUTIVE_LOGIN = 0, MESSAGE = 1, DAILY = 2, ACHIEVEMENT = 3
}
