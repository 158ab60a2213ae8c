using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Turns the save objects into bytes for the cloud saved games and back.
/// </summary>
public static class SerializeClass
{
    public static byte[] SerializeToByteArray(object obj)
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            bf.Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Cloud bytes are read with SaveDataBinder, so only the save's own types are accepted.
    /// </summary>
    public static SaveData DeserializeSaveData(byte[] data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        using (MemoryStream stream = new MemoryStream(data))
        {
            return (SaveData)bf.Deserialize(stream);
        }
    }

    /// <summary>
    /// The IAP save is a single string; the same binder keeps any other type out.
    /// </summary>
    public static string DeserializeIAP(byte[] data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        using (MemoryStream stream = new MemoryStream(data))
        {
            return (string)bf.Deserialize(stream);
        }
    }
}
