// stand-in for unity's localization package: the host fills the locales
// of the localization settings, the game selects one
using System.Collections.Generic;

namespace UnityEngine.Localization
{
    public class Locale
    {
        public string LocaleName { get; set; }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; set; } = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        public static LocalesProvider AvailableLocales { get; } = new LocalesProvider();
        public static Locale SelectedLocale { get; set; }
    }
}
