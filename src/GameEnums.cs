public static class GameEnums
{
    /// <summary>PlayerPrefs key of the flag that the tutorial has been shown.</summary>
    public const string helpShowed = "helpShowed";
}

public enum GameMode { journey, challenge, help, multiplay }
