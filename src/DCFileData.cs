/// <summary>
/// One named file of DCFileManager and the body kept for it.
/// </summary>
public class DCFileData
{
    public string fileName;
    public object FileBody;

    public DCFileData(string fileName)
    {
        this.fileName = fileName;
    }
}
