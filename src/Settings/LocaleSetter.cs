using UnityEngine.Localization.Settings;

namespace Core.Settings
{
    public static class LocaleSetter
    {
        // selects the locale at the saved index, the first one where there is none (-1: never chosen)
        // returns the index selected
        public static int SetLocale(int language)
        {
            var locales = LocalizationSettings.AvailableLocales.Locales;
            // A saved index past the end falls back too; with no locales at all, index 0 still
            // throws.
            if (language < 0 || language >= locales.Count)
            {
                language = 0;
            }
            LocalizationSettings.SelectedLocale = locales[language];
            return language;
        }
    }
}
