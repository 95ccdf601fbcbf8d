// Stands in for the Anti-Cheat Toolkit's ObscuredPrefs (namespace CodeStage.AntiCheat.ObscuredTypes):
// the values are kept in UnityEngine.PlayerPrefs under the same keys, unencrypted.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, "");
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
