/*
 * Registers place names under the LocationNames group from two sources. The combined asset
 * database gives region, subregion and level intro texts plus level save names; every loaded zone
 * titler gives region and subregion names.
 */
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class LevelScanner : TranslationScanner
{
    public LevelScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        var assetDatabase = GetFullAssetDatabase();
        if (assetDatabase != null)
        {
            assetDatabase.regionAssets?.ForEach((i) => HandleRegion(i));
            assetDatabase.subRegionAssets?.ForEach((i) => HandleSubregion(i));
            assetDatabase.levelAssets?.ForEach((i) => HandleLevelAssetHolder(i));
        }

        // Zone titlers are scanned even when the asset database is null.
        Scan<UT_ZoneTitler>((o) => HandleZoneTitler(o));
    }

    public void HandleRegion(M_Region region)
    {
        if (region == null) return;
        RegisterOriginalText("LocationNames", "RegionIntroTexts", region.introText);
    }

    public void HandleSubregion(M_Subregion subregion)
    {
        if (subregion == null) return;
        RegisterOriginalText("LocationNames", "SubregionIntroTexts", subregion.introText);
    }

    public void HandleLevelAssetHolder(M_Level.LevelAssetHolder levelAssetHolder)
    {
        if (levelAssetHolder == null) return;
        // Level assets arrive wrapped in a holder; a holder with no level registers nothing.
        HandleLevel(levelAssetHolder.level);
    }

    public void HandleLevel(M_Level level)
    {
        if (level == null) return;
        RegisterOriginalText("LocationNames", "LevelIntroTexts", level.introText);
        RegisterOriginalText("LocationNames", "LevelSaveNames", level.saveName);
    }

    public void HandleZoneTitler(UT_ZoneTitler zoneTitler)
    {
        if (zoneTitler == null) return;
        // A zone titler's region and subregion strings go into the same fields as the region and
        // subregion intro texts.
        RegisterOriginalText("LocationNames", "RegionIntroTexts", zoneTitler.region);
        RegisterOriginalText("LocationNames", "SubregionIntroTexts", zoneTitler.subRegion);
    }
}
