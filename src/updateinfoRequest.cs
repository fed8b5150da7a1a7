/*
 * Profile update body: name, email, address and mobile, plus an integer passport and gender.
 */
using System;

[Serializable]
public class updateinfoRequest
{
    public string name;
    public string email;
    public string address;
    public string mobile;
    public int passport;
    public int gender;
}
