/// <summary>
/// The names are the flag codes SettingData stores; FlagSelectUI's slots follow this order.
/// </summary>
public enum FlagCodeEnum
{
    undefined,
    chn,
    fra,
    ger,
    indonesia,
    ita,
    jpn,
    kor,
    por,
    rus
}
