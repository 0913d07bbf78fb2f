/*
 * Holds one localizable string: a lookup key with its source-language text and an optional
 * translation, any of which may be null.
 */
namespace WKLocalizationDebugger.Localization
{
    public class Translation
    {
        public string Key;
        public string OriginalText;
        public string TranslatedText;


        //
        // Construct/Destruct

        public Translation(string key, string originalText = null, string translatedText = null)
        {
            Key = key;
            OriginalText = originalText;
            TranslatedText = translatedText;
        }
    }
}
