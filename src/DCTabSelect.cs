/// <summary>
/// A plain DCTab: tab selection works exactly as in DCTab.
/// </summary>
public class DCTabSelect : DCTab
{
}
