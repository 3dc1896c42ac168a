/*
 * Keeps a table of string keys to ints in data.txt under Application.persistentDataPath, read once
 * when the class is first used and written back whole by SaveData as one key=value line per entry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Serializer
{
    private static string path = Path.Combine(Application.persistentDataPath, "data.txt");

    public static Dictionary<string, int> data = LoadData();

    private static Dictionary<string, int> LoadData()
    {
        Dictionary<string, int> loaded = new Dictionary<string, int>();

        if (File.Exists(path))
        {
            foreach (string line in File.ReadAllLines(path))
            {
                // Splitting at the last = lets keys contain =, so a=b=3 reads as key a=b with
                // value 3.
                int split = line.LastIndexOf('=');
                loaded[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
            }
        }
        return loaded;
    }

    public static void SaveData()
    {
        List<string> lines = new List<string>();

        foreach (KeyValuePair<string, int> entry in data)
        {
            lines.Add(entry.Key + "=" + entry.Value);
        }
        File.WriteAllLines(path, lines);
    }
}
