/*
 * Reads perk assets from the full asset database and registers each perk's title, description and
 * flavor text in the Perks group. Perk modules are inspected as well, but only mass-proximity
 * effects carry text.
 */
namespace WKLocalizationDebugger.Scanners
{
    public class PerkScanner : TranslationScanner
    {
        public PerkScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}

        
        //
        // Scanning

        public override void Scan()
        {
            var assetDatabase = GetFullAssetDatabase();

            // With no asset database, nothing is scanned.
            if (assetDatabase == null)
                return;

            assetDatabase.perkAssets?.ForEach(i => HandlePerk(i));
        }

        public void HandlePerk(Perk perk)
        {
            if (perk == null)
                return;

            RegisterOriginalText("Perks", "PerkTitles", perk.title);
            RegisterOriginalText("Perks", "PerkDescriptions", perk.description);
            RegisterOriginalText("Perks", "PerkFlavorTexts", perk.flavorText);

            perk.modules?.ForEach(i => HandlePerkModule(i));
        }

        public void HandlePerkModule(PerkModule perkModule)
        {
            if (perkModule is PerkModule_MassProximityEffect moduleMassProximityEffect)
            {
                // This text lands in the TextScrawls group rather than Perks, beside the other
                // scrawl templates.
                RegisterOriginalText("TextScrawls", "ScrawlTextTemplates", moduleMassProximityEffect.enterProximityText);
            }
        }
    }
}
