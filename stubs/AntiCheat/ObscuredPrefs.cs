// Replacement of the Anti-Cheat Toolkit's ObscuredPrefs, not the toolkit: the calls the game makes,
// keeping plain values (no cipher) in memory and, on Save, in a file in the working directory that
// the first read loads, so saved counts carry from one run to the next.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        const string fileName = "ObscuredPrefs.txt";
        static Dictionary<string, float> values;

        static Dictionary<string, float> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, float>();
                    foreach (string line in File.Exists(fileName) ? File.ReadAllLines(fileName) : new string[0])
                    {
                        string[] pair = line.Split('=');
                        values[pair[0]] = float.Parse(pair[1], CultureInfo.InvariantCulture);
                    }
                }
                return values;
            }
        }

        public static float GetFloat(string key)
        {
            Values.TryGetValue(key, out float value);
            return value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(fileName, Values.Select(pair => pair.Key + "=" + pair.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
