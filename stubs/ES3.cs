// Stand-in for the Easy Save 3 plug-in, which can't be had here. Its keys are kept as JSON in one
// file in the working directory, so a later run finds an earlier run's save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class ES3
{
    const string path = "SaveFile.es3";

    static Dictionary<string, JsonElement> Read()
    {
        if (File.Exists(path))
        {
            return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path));
        }
        return new Dictionary<string, JsonElement>();
    }

    static void Write(Dictionary<string, JsonElement> keys)
    {
        File.WriteAllText(path, JsonSerializer.Serialize(keys));
    }

    public static bool KeyExists(string key)
    {
        return Read().ContainsKey(key);
    }

    public static void Save<T>(string key, T value)
    {
        var keys = Read();
        keys[key] = JsonSerializer.SerializeToElement(value);
        Write(keys);
    }

    public static T Load<T>(string key)
    {
        if (Read().TryGetValue(key, out JsonElement value))
        {
            return value.Deserialize<T>();
        }
        throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + path);
    }

    public static T Load<T>(string key, T defaultValue)
    {
        return KeyExists(key) ? Load<T>(key) : defaultValue;
    }

    public static void DeleteKey(string key)
    {
        var keys = Read();
        if (keys.Remove(key))
        {
            Write(keys);
        }
    }

    public static void DeleteFile()
    {
        File.Delete(path);
    }
}
