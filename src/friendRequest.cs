/*
 * Request body that names one user by friendId; popup_friend and popup_userInfo fill it.
 */
using System;

[Serializable]
public class friendRequest
{
    public int friendId;
}
