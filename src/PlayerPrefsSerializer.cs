/*
 * Stores any serializable object in PlayerPrefs as a Base64 string of its BinaryFormatter bytes,
 * and reads it back by reversing those steps.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Сохраняет обьекты в PlayerPrefs с поомощью сериализации
/// </summary>
internal static class PlayerPrefsSerializer
{
    static readonly BinaryFormatter formatter = new BinaryFormatter();

    internal static void Save(string key, object item)
    {
        using (var ms = new MemoryStream())
        {
            formatter.Serialize(ms, item);

            byte[] data = ms.ToArray();
            string encoded = Convert.ToBase64String(data);

            PlayerPrefs.SetString(key, encoded);
        }
    }

    internal static T Load<T>(string key)
    {
        // A missing key gives default(T): null for reference types, zero for numbers.
        if (!PlayerPrefs.HasKey(key))
            return default(T);

        string encoded = PlayerPrefs.GetString(key);
        byte[] data = Convert.FromBase64String(encoded);

        T result;
        // The cast throws if the stored object is not a T.
        using (var ms = new MemoryStream(data))
            result = (T)formatter.Deserialize(ms);

        return result;
    }
}
