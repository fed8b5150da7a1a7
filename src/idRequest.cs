/*
 * Request body with one integer id; popup_userInfo sends it to claim a bonus.
 */
using System;

[Serializable]
public class idRequest
{
    public int id;
}
