using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Translates text ids with the table in Resources/Localization (first column the id, then one
/// column per language). Subscribers of OnLocalizatorInitialized re-translate when the table is
/// first read, when a scene has loaded and when the language changes.
/// </summary>
public static class LocalizationDictionary
{
    private const string TABLE_PATH = "Localization";

    private static Action onLocalizatorInitialized;

    /// <summary>
    /// Texts of a freshly loaded scene subscribe in OnEnable, before the scene is reported loaded,
    /// so each subscription also makes sure the scene loads are heard.
    /// </summary>
    public static event Action OnLocalizatorInitialized
    {
        add
        {
            ListenToSceneLoads();
            onLocalizatorInitialized += value;
        }
        remove
        {
            onLocalizatorInitialized -= value;
        }
    }

    private static Dictionary<SystemLanguage, Dictionary<string, string>> words;

    private static bool isInitialized
    {
        get { return words != null; }
    }

    public static string GetWords(string id)
    {
        Initialize();

        if (id == null) return id;

        Dictionary<string, string> languageWords;
        string result;
        if (words.TryGetValue(LocalizationProperties.currentLanguage, out languageWords)
            && languageWords.TryGetValue(id, out result) && result.Length > 0)
        {
            return result;
        }

        // An id missing from the table is shown as it is, so the gap is visible.
        return id;
    }

    public static void SetLanguage(SystemLanguage language)
    {
        Initialize();

        LocalizationProperties.currentLanguage = words.ContainsKey(language) ? language : LocalizationProperties.DEFAULT_LANGUAGE;
        RaiseInitialized();
    }

    public static void Initialize()
    {
        if (isInitialized) return;

        ListenToSceneLoads();
        words = ReadTable();
        LocalizationProperties.currentLanguage = DefineStartLanguage();
        RaiseInitialized();
    }

    private static void ListenToSceneLoads()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!isInitialized)
        {
            Initialize();
            return;
        }

        RaiseInitialized();
    }

    private static void RaiseInitialized()
    {
        if (onLocalizatorInitialized != null)
        {
            onLocalizatorInitialized();
        }
    }

    /// <summary>
    /// No language choice is saved, so each run starts with the device language when the table
    /// has it.
    /// </summary>
    private static SystemLanguage DefineStartLanguage()
    {
        SystemLanguage system = Application.systemLanguage;
        return words.ContainsKey(system) ? system : LocalizationProperties.DEFAULT_LANGUAGE;
    }

    private static Dictionary<SystemLanguage, Dictionary<string, string>> ReadTable()
    {
        Dictionary<SystemLanguage, Dictionary<string, string>> table = new Dictionary<SystemLanguage, Dictionary<string, string>>();

        TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH);
        if (asset == null)
        {
            Debug.LogError("Localization table \"" + TABLE_PATH + "\" is not found");
            return table;
        }

        string[] lines = asset.text.Split('\n');
        if (lines.Length == 0) return table;

        // Column index -> language, for the headers that name a known language.
        List<string> headers = ParseLine(lines[0]);
        Dictionary<int, SystemLanguage> columns = new Dictionary<int, SystemLanguage>();
        for (int column = 1; column < headers.Count; column++)
        {
            foreach (LanguageHeaderCorrelation correlation in LocalizationProperties.headerCorrelations)
            {
                if (correlation.header == headers[column].Trim())
                {
                    columns[column] = correlation.language;
                    table[correlation.language] = new Dictionary<string, string>();
                }
            }
        }

        for (int i = 1; i < lines.Length; i++)
        {
            List<string> cells = ParseLine(lines[i]);
            if (cells.Count == 0) continue;

            string id = cells[0].Trim();
            if (id.Length == 0) continue;

            foreach (KeyValuePair<int, SystemLanguage> column in columns)
            {
                if (column.Key < cells.Count)
                {
                    table[column.Value][id] = cells[column.Key];
                }
            }
        }

        return table;
    }

    /// <summary>
    /// Comma-separated cells; a quoted cell may hold commas and doubled quotes.
    /// </summary>
    private static List<string> ParseLine(string line)
    {
        List<string> cells = new List<string>();
        line = line.TrimEnd('\r');
        if (line.Length == 0) return cells;

        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (inQuotes)
            {
                if (c == '"')
                {
                    if (i + 1 < line.Length && line[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    cell.Append(c);
                }
            }
            else if (c == '"')
            {
                inQuotes = true;
            }
            else if (c == ',')
            {
                cells.Add(cell.ToString());
                cell.Length = 0;
            }
            else
            {
                cell.Append(c);
            }
        }
        cells.Add(cell.ToString());

        return cells;
    }
}
