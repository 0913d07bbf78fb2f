/*
 * Finds every loaded FacilityUpgrade and registers its card name, description and unlock
 * description under three separate fields of the FacilityUpgrades group.
 */
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class FacilityUpgradeScanner : TranslationScanner
{
    public FacilityUpgradeScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        Scan<FacilityUpgrade>((o) => HandleFacilityUpgrade(o));
    }

    public void HandleFacilityUpgrade(FacilityUpgrade facilityUpgrade)
    {
        if (facilityUpgrade == null) return;
        RegisterOriginalText("FacilityUpgrades", "UpgradeTitles", facilityUpgrade.cardName);
        RegisterOriginalText("FacilityUpgrades", "UpgradeDescriptions", facilityUpgrade.description);
        RegisterOriginalText("FacilityUpgrades", "UpgradeUnlockDescriptions", facilityUpgrade.unlockDesc);
    }
}
