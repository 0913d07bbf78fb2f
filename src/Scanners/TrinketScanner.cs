/*
 * Registers each trinket's title, description and flavor text in three subgroups of the Trinkets
 * group, keyed by the text itself with null fields skipped.
 */
namespace WKLocalizationDebugger.Scanners
{
    public class TrinketScanner : TranslationScanner
    {
        public TrinketScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}
        

        //
        // Scanning

        public override void Scan()
        {
            Scan<Trinket>(o => HandleTrinket(o));
        }

        public void HandleTrinket(Trinket trinket)
        {
            if (trinket == null)
                return;

            RegisterOriginalText("Trinkets", "TrinketTitles", trinket.title);
            RegisterOriginalText("Trinkets", "TrinketDescriptions", trinket.description);
            RegisterOriginalText("Trinkets", "TrinketFlavorTexts", trinket.flavorText);
        }
    }
}
