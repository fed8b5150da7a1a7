using System;
using System.Collections.Generic;

/// <summary>
/// The wrapper lets the list be decoded as the data field of an object.
/// </summary>
[Serializable]
public class RootAchievement {
    public List<Achievement> data;
}

[Serializable]
public class Reward {
    public int koin;
    public int gold;
}

[Serializable]
public class Achievement {
    public int id, actual, target, gold, koin;
    public string name;
    /// <summary>0 in progress, 1 reached (the bonus can be claimed), 2 claimed.</summary>
    public int status;
}
