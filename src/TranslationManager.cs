/*
 * Creates the shared catalog and exporter. Calling Initialize again replaces both, while scanners
 * built earlier keep the old catalog.
 */
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger;

public static class TranslationManager
{
    public static TranslationCatalog Catalog { get; internal set; }
    public static TranslationExporter Exporter { get; internal set; }

    public static void Initialize()
    {
        Catalog = new();
        Exporter = new();
    }
}
