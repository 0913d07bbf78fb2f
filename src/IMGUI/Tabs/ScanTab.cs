/*
 * Shows every scanner as a toggle with a Scan action, split into a Texts section for translation
 * scanners and an Audio Clips section for preview scanners. Update reads both lists from
 * ScannerManager, replacing null with empty lists, and gives the combined list to the toggles, so
 * the header's Select All and Deselect All buttons cover both sections. Draw draws the header
 * once, then each section with its own separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Imui.Controls;
using Imui.Core;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.Scanners;

namespace WKLocalizationDebugger.IMGUI.Tabs;

public class ScanTab : ITab
{
    public string TabName { get; set; } = "Scan";

    public string TranslationSectionTitle;
    public string PreviewSectionTitle;

    public List<IScanner> TranslationScanners;
    public List<IScanner> PreviewScanners;
    public EntriesToggles<IScanner> ScannersToggles;

    public ScanTab()
    {
        TranslationSectionTitle = "Texts";
        PreviewSectionTitle = "Audio Clips";

        // Each entry's action button runs that scanner's Scan.
        ScannersToggles = new(
            source: null,
            entryLabelGetter: s => GetScannerLabel(s),
            entryAction: s => s.Scan(),
            titleLabel: "Select scanning targets",
            deselectAllLabel: "Deselect All",
            selectAllLabel: "Select All",
            entryActionLabel: "Scan"
        );
    }

    public void Update()
    {
        TranslationScanners = ScannerManager.TranslationScanners ?? new();
        PreviewScanners = ScannerManager.PreviewScanners ?? new();

        // The combined list holds the translation scanners first, then the preview scanners.
        List<IScanner> allScanners = TranslationScanners.Concat(PreviewScanners).ToList();
        ScannersToggles?.SetSource(allScanners);
    }

    public void Draw(ImGui gui)
    {
        ScannersToggles?.DrawHeader(gui);

        DrawSection(gui, TranslationSectionTitle, TranslationScanners);
        DrawSection(gui, PreviewSectionTitle, PreviewScanners);
    }

    public void DrawSection(ImGui gui, string sectionTitle, List<IScanner> scanners)
    {
        ImLayoutUtility.AddSpacing(gui);
        ImSeparator.Separator(gui, sectionTitle.AsSpan());

        // Before the first Update these lists are null, so only the separator is drawn.
        scanners?.ForEach(i =>
        {
            ScannersToggles?.DrawToggle(gui, i);
        });
    }

    /// <summary>
    /// Type patterns are tested from top to bottom, so a subclass of a listed scanner gets the
    /// first matching label; an unlisted type falls back to its class name, and a null scanner
    /// gives null.
    /// </summary>
    public string GetScannerLabel(IScanner scanner) => scanner switch
    {
        VanillaLocalizationScanner => "Vanilla Localizations",
        GamemodeScanner => "Gamemodes",
        LevelScanner => "Levels",
        CosmeticScanner => "Cosmetics",
        TrinketScanner => "Trinkets/Bindings",
        PerkScanner => "Perks",
        FacilityUpgradeScanner => "Facility Upgrades",
        ProgressionUnlockScanner => "Progression Unlocks",
        AchievementScanner => "Achievements",
        ObjectiveScanner => "Objectives",
        ItemScanner => "Items",
        QuietOSScanner => "QuietOS",
        TextScrawlScanner => "Text Scrawls",
        UIScanner => "UI",
        GlobalTextScanner => "Global Texts",
        CustomLocalizationScanner => "Custom Localizations (from WKLocalizationLoader)",
        AudioClipScanner => "Audio Clips",
        _ => scanner?.GetType().Name
    };
}
