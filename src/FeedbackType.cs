/*
 * Feedback categories numbered 0 to 3, from user interface to other.
 */
using UnityEngine;


public enum FeedbackType
{
	USER_INTERFACE = 0, GAME = 1, ACCOUNT = 2 , OTHER = 3
}
