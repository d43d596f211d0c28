/*
 * Checks language choice and text lookup. A chosen language is saved to preferences and used for
 * texts, resetting returns to English, and missing keys fall back.
 */
using Xunit;
using static LocalizationManager;

public class LocalizationTests
{
    [Fact]
    public void ChosenLanguageIsKeptAndItsTextsAreUsed()
    {
        GameRun.Start("Startup");
        Instance.SetPreferredLocalization(PreferredLocalization.Russian);
        Assert.Equal("ОТЛИЧНО", Localized.String("RESULT_GREAT", "GREAT"));
        Assert.Equal("ru", PrivariaPlayerPrefs.GetPreferredLocalization());

        Instance.ResetPreferredLocalization();
        Assert.Equal(PreferredLocalization.English, Instance.preferredLocalization);
        Assert.Equal("GREAT", Localized.String("RESULT_GREAT"));
    }

    [Fact]
    public void MissingKeyGivesFallbackAndUnknownLanguageIsEnglish()
    {
        GameRun.Start("Startup");
        Assert.Equal("fallback", Localized.String("NO_SUCH_KEY", "fallback"));
        // Without a fallback argument, a missing key yields this fixed text.
        Assert.Equal("Localized text not found", Localized.String("NO_SUCH_KEY"));
        // Keys match regardless of case, since "RU" gives Russian. An unknown code such as "de"
        // gives English.
        Assert.Equal(PreferredLocalization.Russian, Instance.PreferredLocalizationForKey("RU"));
        Assert.Equal(PreferredLocalization.English, Instance.PreferredLocalizationForKey("de"));
    }
}
