using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

/// <summary>
/// Named files under persistentDataPath. The bodies are UTF-8 JSON; a [Serializable] type keeps
/// all its fields, public and private, except the [NonSerialized] ones.
/// </summary>
public static class DCFileManager
{
    static Dictionary<string, DCFileData> fileDict = new Dictionary<string, DCFileData>();

    static JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false }
    };

    static string GetFilePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + DCConst.fileExtString);
    }

    public static DCFileData getFileData(string name)
    {
        DCFileData fd;
        if (!fileDict.TryGetValue(name, out fd))
        {
            fd = new DCFileData();
            fileDict[name] = fd;
        }
        return fd;
    }

    /// <summary>
    /// Loads the file (a new T when there is none) and keeps it as that file's body.
    /// </summary>
    public static T readFileBodyT<T>(string name) where T : new()
    {
        string path = GetFilePath(name);
        T body = File.Exists(path) ? ByteArrayToObject<T>(File.ReadAllBytes(path)) : new T();
        getFileData(name).FileBody = body;
        return body;
    }

    public static void writeCacheFile(string name)
    {
        DCFileData fd = getFileData(name);
        if (fd.FileBody == null)
            return;

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllBytes(GetFilePath(name), ToByteArray(fd.FileBody));
    }

    public static byte[] ToByteArray<T>(T obj)
    {
        return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(obj, settings));
    }

    public static T ByteArrayToObject<T>(byte[] data)
    {
        return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data), settings);
    }
}
