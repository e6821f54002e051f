// Stand-in for NGUI's Localization (global static class): reads Resources "Localization" as CSV (header
// "KEY,english,korean", quoted fields may hold commas, "" is a quote). `language` picks the column by header name
// (a name that is not a column is ignored) and sends OnLocalize to every active object; Get of a missing key returns
// the key.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
    static string[] languages;
    static Dictionary<string, string[]> rows;
    static int column = -1;

    public static string[] knownLanguages { get { Init(); return languages; } }

    public static string language
    {
        get { Init(); return column >= 0 ? languages[column] : string.Empty; }
        set
        {
            Init();
            int c = Array.IndexOf(languages, value);
            if (c < 0 || c == column) return;
            column = c;
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
                go.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
        }
    }

    public static string Get(string key)
    {
        Init();
        string[] r;
        if (key != null && column >= 0 && rows.TryGetValue(key, out r) && column + 1 < r.Length) return r[column + 1];
        return key;
    }

    static void Init()
    {
        if (rows != null) return;
        rows = new Dictionary<string, string[]>();
        languages = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null || string.IsNullOrEmpty(asset.text)) return;
        List<string[]> lines = ParseCsv(asset.text.TrimStart((char)0xFEFF));
        if (lines.Count == 0) return;
        languages = new string[Math.Max(0, lines[0].Length - 1)];
        Array.Copy(lines[0], 1, languages, 0, languages.Length);
        for (int i = 1; i < lines.Count; i++)
            if (lines[i].Length > 0 && lines[i][0].Length > 0) rows[lines[i][0]] = lines[i];
        // Unlike NGUI, which restores the last chosen language from PlayerPrefs and saves it
        // whenever it is set, this stub always starts on the first column and keeps the choice
        // only in memory.
        column = languages.Length > 0 ? 0 : -1;
    }

    static List<string[]> ParseCsv(string text)
    {
        List<string[]> result = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder sb = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i <= text.Length; i++)
        {
            bool end = i == text.Length;
            char ch = end ? '\n' : text[i];
            if (quoted && !end)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"') { sb.Append('"'); i++; }
                else if (ch == '"') quoted = false;
                else sb.Append(ch);
            }
            else if (ch == '"') quoted = true;
            else if (ch == ',') { fields.Add(sb.ToString()); sb.Length = 0; }
            else if (ch == '\n')
            {
                fields.Add(sb.ToString().TrimEnd('\r')); sb.Length = 0;
                if (fields.Count > 1 || fields[0].Length > 0) result.Add(fields.ToArray());
                fields.Clear();
            }
            else sb.Append(ch);
        }
        return result;
    }
}
