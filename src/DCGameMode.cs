/// <summary>
/// Which game is played: free-kick shots or the dribble course.
/// </summary>
public enum DCGameMode
{
    Freekick,
    Dribble
}
