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
}
