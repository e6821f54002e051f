/// <summary>
/// EquipUI's tabs are these values as ints, so the order matters.
/// </summary>
public enum ItemType
{
    Character,
    Hair,
    UniformUp,
    UniformDown,
    Socks,
    Shoes,
    Ball
}
