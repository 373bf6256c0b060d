namespace ALROLIO.Localization {
    /// <summary>
    /// A language the program has texts for: its display name and its culture name (e.g. "de-DE").
    /// </summary>
    public class LanguageInfo {
        public LanguageInfo(string name, string culture) {
            Name = name;
            Culture = culture;
        }

        public string Name { get; private set; }

        public string Culture { get; private set; }
    }
}
