/// <summary>
/// The body DCFileManager keeps for one named file.
/// </summary>
public class DCFileData
{
    public object FileBody;
}
