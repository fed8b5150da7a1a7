using System;

/// <summary>
/// The stop states are negative: STOP is -1 and STREAMER_STOP is -2, below the states 0 to 6.
/// </summary>
[Serializable]
public enum CASINOGameState
{
    STREAMER_STOP = -2,       // Pause game by the streamer
    STOP = -1,         // Time to reset & start
    DEAL = 0,            // Game started
    BET = 1,        // Game bet 
    CELL_POT = 2,
    BUY_POT = 3,  // Start buy pot
    OPENING_RESULT = 4,   // Game result
    END = 5,        // Game end
    CALCULATE = 6
}
