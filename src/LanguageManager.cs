/*
 * Loads a tab-separated key/text table from the Resources asset named Language in the first
 * instance's Awake and answers lookups through the static instance. A later copy destroys itself
 * and keeps no table.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 번역 테이블 (Resources/Language, 한 줄에 key 탭 text)
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public static LanguageManager instance;

    [SerializeField]
    private Font languageFont;

    private Dictionary<string, string> table = new Dictionary<string, string>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            LoadTable();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void LoadTable()
    {
        table.Clear();

        TextAsset asset = Resources.Load<TextAsset>("Language");
        if (asset == null)
        {
            Debug.LogError("Language table is missing");
            return;
        }

        string[] lines = asset.text.Split('\n');
        foreach (string line in lines)
        {
            // Strips a trailing carriage return so CRLF files give clean texts.
            string row = line.TrimEnd('\r');
            int tab = row.IndexOf('\t');
            // A line with no tab (-1) or an empty key (0) is skipped; "hi\tHello" gives tab 2, key
            // "hi", text "Hello".
            if (tab <= 0)
            {
                continue;
            }

            string key = row.Substring(0, tab);
            // For a repeated key, the first line wins.
            if (!table.ContainsKey(key))
            {
                table.Add(key, row.Substring(tab + 1));
            }
        }
    }

    public string translate(string key)
    {
        if (key == null)
        {
            return string.Empty;
        }

        string text;
        if (table.TryGetValue(key, out text))
        {
            return text;
        }
        // An unknown key comes back unchanged, and null gives an empty string.
        return key;
    }

    public Font getLanguageFont()
    {
        return languageFont;
    }
}
