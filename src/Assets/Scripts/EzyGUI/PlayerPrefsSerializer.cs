/*
 * Turns any serializable object into Base64 text with one shared BinaryFormatter, and turns that
 * text back into an object. Save and Load keep the text in PlayerPrefs under a key, while Encode
 * and Decode just return or take the string. Both directions write to or read from a MemoryStream
 * and convert its bytes with Base64. The formatter's binder limits which types can be rebuilt when
 * reading.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerPrefsSerializer
{
    /// <summary>
    /// All four methods share this one formatter, so Save/Load and Encode/Decode follow the same
    /// binder rules.
    /// </summary>
    public static BinaryFormatter bf = new BinaryFormatter { Binder = new SavedTypesBinder() };
    public static void Save(string prefKey, System.Object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();

        bf.Serialize(memoryStream, serializableObject);
        string serializedString = Convert.ToBase64String(memoryStream.ToArray());

        PlayerPrefs.SetString(prefKey, serializedString);
    }
    public static T Load<T>(string prefKey)
    {
        // A missing key returns default(T) (null for classes, 0 for int) instead of throwing.
        if (!PlayerPrefs.HasKey(prefKey))
        {
            return default(T);
        }
        string serializedString = PlayerPrefs.GetString(prefKey);

        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serializedString));

        // The cast throws InvalidCastException when the stored object is not a T.
        T returnObject = (T)bf.Deserialize(memoryStream);

        return returnObject;
    }
    public static string Encode(System.Object serializableObject)
    {
        MemoryStream memoryStream = new MemoryStream();

        bf.Serialize(memoryStream, serializableObject);
        string serializedString = Convert.ToBase64String(memoryStream.ToArray());

        return serializedString;
    }
    public static T Decode<T>(string serialized)
    {
        MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(serialized));

        T returnObject = (T)bf.Deserialize(memoryStream);

        return returnObject;
    }
}

// Lets the formatter build only the types that the game saves (an int, SaveData): a stored string naming any other type is refused.
class SavedTypesBinder : SerializationBinder
{
    /// <summary>
    /// Only the full type name is compared; assemblyName is not checked at all.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        if (typeName == typeof(int).FullName)
        {
            return typeof(int);
        }
        if (typeName == typeof(SaveData).FullName)
        {
            return typeof(SaveData);
        }
        throw new SerializationException("Not a saved type: " + typeName);
    }
}
