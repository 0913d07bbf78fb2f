/*
 * Holds two scanner lists: translation scanners, each built with the shared catalog, and preview
 * scanners, which take none. Initialize replaces both lists and must follow
 * TranslationManager.Initialize.
 */
using System.Collections.Generic;
using WKLocalizationDebugger.Scanners;

namespace WKLocalizationDebugger;

public static class ScannerManager
{
    public static List<IScanner> TranslationScanners { get; internal set; } = [];
    public static List<IScanner> PreviewScanners { get; internal set; } = [];

    public static void Initialize()
    {
        var catalog = TranslationManager.Catalog;
        // The list keeps a fixed order: the vanilla scanner, then the type-specific scanners, then
        // GlobalTextScanner over every text component, and CustomLocalizationScanner last.
        // Anything iterating the list visits the scanners in this order.
        TranslationScanners =
        [
            new VanillaLocalizationScanner(catalog),

            new GamemodeScanner(catalog),
            new LevelScanner(catalog),
            new CosmeticScanner(catalog),
            new TrinketScanner(catalog),
            new PerkScanner(catalog),
            new FacilityUpgradeScanner(catalog),
            new ProgressionUnlockScanner(catalog),
            new AchievementScanner(catalog),
            new ObjectiveScanner(catalog),
            new ItemScanner(catalog),
            new QuietOSScanner(catalog),
            new TextScrawlScanner(catalog),
            new UIScanner(catalog),

            new GlobalTextScanner(catalog),

            new CustomLocalizationScanner(catalog)
        ];

        PreviewScanners =
        [
            new AudioClipScanner()
        ];
    }
}
