/*
 * Loads key=value lines from the Resources asset Data/Texts into a dictionary on first use and
 * answers lookups from it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CLocalization
{
    private const string TEXTS_FILE = "Data/Texts";

    private static Dictionary<string, string> _dTexts;

    // Una clave sin texto se devuelve tal cual
    public static string GetText(string Key)
    {
        if (_dTexts == null)
        {
            LoadTexts();
        }

        if (string.IsNullOrEmpty(Key))
        {
            return string.Empty;
        }

        string sText;
        return _dTexts.TryGetValue(Key, out sText) ? sText : Key;
    }

    private static void LoadTexts()
    {
        // A missing file leaves this dictionary empty and never reloads it, so every key then
        // comes back as itself.
        _dTexts = new Dictionary<string, string>();

        TextAsset hFile = Resources.Load(TEXTS_FILE) as TextAsset;
        if (hFile == null)
        {
            Debug.LogError("CLocalization: " + TEXTS_FILE + " not found");
            return;
        }

        foreach (string sLine in hFile.text.Split('\n'))
        {
            int iSeparator = sLine.IndexOf('=');
            // Skips lines starting with # and lines whose = is missing or first; a repeated key
            // keeps its last value.
            if (iSeparator > 0 && !sLine.StartsWith("#"))
            {
                _dTexts[sLine.Substring(0, iSeparator).Trim()] = sLine.Substring(iSeparator + 1).Trim().Replace("\\n", "\n");
            }
        }
    }
}
