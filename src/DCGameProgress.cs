/// <summary>
/// Stage of a round; DribbleFieldManager scores rows only during Play.
/// </summary>
public enum DCGameProgress
{
    Ready,
    Play,
    Result
}
