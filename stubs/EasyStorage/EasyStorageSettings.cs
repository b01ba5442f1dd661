// Stand-in for EasyStorage's settings: keeps the languages the game says it supports.
namespace EasyStorage
{
    public enum Language
    {
        English
    }

    public static class EasyStorageSettings
    {
        private static Language[] supportedLanguages = { Language.English };

        public static void SetSupportedLanguages(params Language[] languages)
        {
            supportedLanguages = (Language[])languages.Clone();
        }
    }
}
