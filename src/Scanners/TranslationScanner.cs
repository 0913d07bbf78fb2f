/*
 * Base for the text scanners: holds the shared catalog and forwards registrations to it, doing
 * nothing when no catalog is set. Subclasses implement Scan and call these helpers from their
 * handlers.
 */
namespace WKLocalizationDebugger.Scanners
{
    public abstract class TranslationScanner : ObjectScanner
    {
        public Localization.TranslationCatalog Catalog;


        //
        // Construct/Destruct

        public TranslationScanner(Localization.TranslationCatalog catalog)
        {
            Catalog = catalog;
        }
        

        //
        // Catalog Access

        public virtual void RegisterOriginalText(string groupName, string subgroupName, string originalText)
        {
            if (originalText == null)
                return;

            RegisterOriginalText(groupName, subgroupName, originalText, originalText);
        }

        public virtual void RegisterOriginalText(string groupName, string subgroupName, string key, string originalText)
        {
            if (Catalog == null)
                return;
                
            Catalog.RegisterOriginalText(groupName, subgroupName, key, originalText);
        }

        /// <summary>
        /// Supplies translated text for a key; how it combines with source text registered earlier
        /// is decided by the group.
        /// </summary>
        public virtual void RegisterTranslatedText(string groupName, string subgroupName, string key, string translatedText)
        {
            if (Catalog == null)
                return;
                
            Catalog.RegisterTranslatedText(groupName, subgroupName, key, translatedText);
        }

        public virtual void RegisterTranslation(string groupName, string subgroupName, string key, string originalText, string translatedText)
        {
            if (Catalog == null)
                return;

            // Builds the Translation here; the catalog discards a null translation, which cannot
            // occur on this path.
            var translation = new Localization.Translation(key, originalText, translatedText);
            Catalog.RegisterTranslation(groupName, subgroupName, translation);
        }
    }
}
