/*
 * Reads the cosmetic manager's static hand and item lists instead of searching loaded objects. It
 * registers each cosmetic's description and, for hand cosmetics only, the title of every colour
 * palette.
 */
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class CosmeticScanner : TranslationScanner
{
    public CosmeticScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        CL_CosmeticManager.cosmeticHands?.ForEach((i) => HandleHandCosmetic(i));
        CL_CosmeticManager.cosmeticItems?.ForEach((i) => HandleItemCosmetic(i));
    }

    public void HandleHandCosmetic(Cosmetic_HandItem handCosmetic)
    {
        if (handCosmetic == null) return;
        HandleCosmeticInfo(handCosmetic.cosmeticInfo);
        // Palettes sit under cosmeticData, so a hand cosmetic without data still registers its
        // description.
        handCosmetic.cosmeticData?.palettes?.ForEach((i) => HandleHandCosmeticPalette(i));
    }
    public void HandleItemCosmetic(Cosmetic_Item itemCosmetic)
    {
        if (itemCosmetic == null) return;
        HandleCosmeticInfo(itemCosmetic.cosmeticInfo);
    }
    /// <summary>
    /// Both cosmetic kinds use this method, so descriptions from hands and from items land in the
    /// same CosmeticDescriptions field.
    /// </summary>
    public void HandleCosmeticInfo(Cosmetic_Info cosmeticInfo)
    {
        if (cosmeticInfo == null) return;
        RegisterOriginalText("Cosmetics", "CosmeticDescriptions", cosmeticInfo.description);
    }
    public void HandleHandCosmeticPalette(Cosmetic_HandItem.Cosmetic_HandItem_Data.ColorPalette handPalette)
    {
        if (handPalette == null) return;
        RegisterOriginalText("Cosmetics", "PaletteNames", handPalette.title);
    }
}
