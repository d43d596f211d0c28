/// <summary>
/// Forwards a key and an optional fallback to the shared LocalizationManager lookup.
/// </summary>
public static class Localized {
    public static string String (string key, string fallback = null) {
        return LocalizationManager.Instance.GetLocalizedString(key, fallback);
    }
}
