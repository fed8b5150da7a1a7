public static class Minigame
{
    /// <summary>
    /// DOTween id shared by minigame tweens so they can be killed together.
    /// </summary>
    public const string MinigameTweenId = "Minigame";
}
