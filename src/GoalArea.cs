/// <summary>
/// FreekickBonusManager indexes its bonus areas by these values, so the order matters.
/// </summary>
public enum GoalArea
{
    NoHit,
    Center,
    Left,
    LeftTop,
    Top,
    RightTop,
    Right
}
