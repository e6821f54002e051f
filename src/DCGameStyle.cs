/// <summary>
/// Run style; League courses are endless, Mission runs also advance steps.
/// </summary>
public enum DCGameStyle
{
    Start,
    Single,
    League,
    Mission,
    Original
}
