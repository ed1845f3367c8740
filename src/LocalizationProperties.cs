using UnityEngine;

/// <summary>
/// The language the texts are shown in and which column of the localization table holds each
/// language.
/// </summary>
public static class LocalizationProperties
{
    public const SystemLanguage DEFAULT_LANGUAGE = SystemLanguage.English;

    public static readonly LanguageHeaderCorrelation[] headerCorrelations =
    {
        new LanguageHeaderCorrelation { header = "English", language = SystemLanguage.English },
        new LanguageHeaderCorrelation { header = "Russian", language = SystemLanguage.Russian },
    };

    private static SystemLanguage language = DEFAULT_LANGUAGE;

    /// <summary>
    /// Reading it first reads the table, which picks the start language.
    /// </summary>
    public static SystemLanguage currentLanguage
    {
        get
        {
            LocalizationDictionary.Initialize();
            return language;
        }
        set { language = value; }
    }
}
