/*
 * RootTopUser pairs the current user's MyPosition with the TopUser list. Both types declare the
 * same level, exp, gold, position, target and Arch fields, and only TopUser adds faceBookId, so
 * changing one shape leaves the other unchanged.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class RootTopUser {
    public MyPosition myPosition;
    public List<TopUser> topUsers;
}

[Serializable]
public class MyPosition {
    public int allLevel;
    public List<Arch> archs;
    public string avatar;
    public string displayName;
    public int exp;
    public int gold;
    public int id;
    public int level;
    public bool online;
    public int position;
    public int target;
}

[Serializable]
public class TopUser {
    public int allLevel;
    public List<Arch> archs;
    public string avatar;
    public string displayName;
    public int exp;
    public string faceBookId;
    public int gold;
    public int id;
    public int level;
    public bool online;
    public int position;
    public int target;
}
