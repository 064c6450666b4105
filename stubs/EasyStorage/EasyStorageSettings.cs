// Stand-in for EasyStorage (an outside XNA library no registry serves): its settings. This stand-in shows
// no prompts, so the languages they would be in change nothing.
namespace EasyStorage
{
    public static class EasyStorageSettings
    {
        public static void SetSupportedLanguages(params Language[] languages)
        {
        }
    }
}
