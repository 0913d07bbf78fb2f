/*
 * Drives the window's controls and the loader wrapper directly, mostly without the plug-in window
 * around them. The table tests build a TranslationPreviewTable over three lines in two languages,
 * feed it typed input through frames of ImGui, and then call its selection methods. The dropdown
 * and toggle tests swap the source and check which selection survives. The last two tests run
 * World.Frame() first, and then read or switch state of that world.
 */
using System.Collections.Generic;
using System.Linq;
using Imui.Core;
using TMPro;
using WKLocalizationDebugger;
using WKLocalizationDebugger.IMGUI;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.Localization;
using WKLocalizationLoader.Modules;
using Xunit;

/// <summary>The rules of the window's controls, the subtitle lengths, and the loader modules' switches.</summary>
public class ControlRuleTests
{
    private static List<Translation> Lines() =>
        [new("a", "Alpha", "Alpha FR"), new("b", "Beta", "Bêta"), new("c", "Gamma", "GAMMA FR")];

    /// <summary>
    /// Records each preview the table triggers, so the test can check which cell was shown after
    /// every key move.
    /// </summary>
    private class RecordingTable(List<Translation> source) : TranslationPreviewTable(source, "Search lines", "No lines found.")
    {
        public readonly List<(int, int)> Previewed = new();

        public override void OnCellSelected(int index, int column) => Previewed.Add((index, column));
    }

    [Fact]
    public void SearchMatchesEitherColumnAndTheKeysMoveAmongTheRowsShown()
    {
        var table = new RecordingTable(Lines());
        // The search field is the control labelled by the table's hint, so Target must match that
        // hint exactly. The padded lower-case " fr " still matches the upper-case FR that ends the
        // translations of rows 0 and 2.
        var gui = new ImGui { Input = { Action = "type", Target = "Search lines", Text = " fr " } };
        gui.BeginFrame();
        table.Draw(gui);
        gui.EndFrame();
        // The count line is read from a second frame, which draws with the search already taken in
        // the first.
        gui.BeginFrame();
        table.Draw(gui);
        Assert.Contains("Entry count: 3, Match count: 2", gui.EndFrame());
        Assert.Equal([0, 2], table.FilteredIndexes);

        // From no selection the first move lands on row 0, and the next skips row 1 because it is
        // filtered out. The third move, already on the last row shown, stays on row 2 but still
        // previews. Selecting row 7, beyond the source, sets the index but previews nothing, as
        // the expected list shows.
        table.SelectBelowCell();
        table.SelectBelowCell();
        table.SelectBelowCell();
        table.ToggleTranslation();
        table.SelectAboveCell();
        table.SelectCell(7, 0);

        Assert.Equal([(0, 0), (2, 0), (2, 0), (2, 1), (0, 1)], table.Previewed);
        Assert.Equal((7, 0), (table.SelectedIndex, table.SelectedColumn));
    }

    [Fact]
    public void TableKeepsItsSelectedEntryAcrossASourceChangeAndShowsItsNoEntriesText()
    {
        var lines = Lines();
        var table = new TranslationPreviewTable(lines, "Search lines", "No lines found.");
        table.SelectCell(1, 1);
        // The selected Beta entry is found again in the new source, where it is at index 1. A new
        // Beta built with only a key and an original is not taken as the same entry, so the
        // selection clears to -1.
        table.SetSource([lines[2], lines[1]]);
        Assert.Equal(1, table.SelectedIndex);
        table.SetSource([new Translation("b", "Beta")]);
        Assert.Equal(-1, table.SelectedIndex);

        var gui = new ImGui();
        table.SetSource([]);
        gui.BeginFrame();
        table.Draw(gui);
        Assert.Contains("No lines found.", gui.EndFrame());
    }

    [Fact]
    public void DropdownAndTogglesKeepTheirSelectionAcrossASourceChange()
    {
        var dropdown = new LabelGroupDropdown([("Preview implemented", ["Notes.NoteTexts", "Documents.DocumentTexts"])]);
        dropdown.SelectedGroupIndex = 0;
        dropdown.SelectedLabelIndex = 1;
        // The selection is found again by group name and label: "Preview implemented" has moved to
        // group 1 and "Documents.DocumentTexts" to label 0. A source without that label clears
        // both indexes to -1.
        dropdown.SetSource([("Preview not implemented", ["Documents.DocumentTexts"]), ("Preview implemented", ["Documents.DocumentTexts"])]);
        Assert.Equal((1, 0), (dropdown.SelectedGroupIndex, dropdown.SelectedLabelIndex));
        dropdown.SetSource([("Preview implemented", ["Notes.NoteTexts"])]);
        Assert.Equal((-1, -1), (dropdown.SelectedGroupIndex, dropdown.SelectedLabelIndex));

        var acted = new List<string>();
        var toggles = new EntriesToggles<string>(["a", "b"], s => s, acted.Add);
        toggles.ToggleEntry("b");
        // Only "b" is acted on, because it was toggled and is still in the source; the new "c"
        // starts untoggled.
        toggles.SetSource(["b", "c"]);
        toggles.PerformAction();
        Assert.Equal(["b"], acted);
    }

    [Fact]
    public void SubtitleLengthIsEstimatedFromTheTextUnlessTheTranslationHasCustomTimings()
    {
        World.Frame();
        var table = new AnnouncementSubtitlePreviewTable([new("announcement_welcome", "Hello<delay=2>", "Bonjour"), new("nokey", "Hi<br>", "Salut")]);

        // "Hello" and "Salut" both have five letters. "Salut" alone is estimated at 1.300s and
        // "Hello" with its delay tag at 3.300s, so the tag's 2 seconds are added on. "Hi" with a
        // br tag gives 1.0s, and null gives 0.
        Assert.Equal(3.3f, table.GetSubtitleLength("Hello<delay=2>"), 3);
        Assert.Equal(1.0f, table.GetSubtitleLength("Hi<br>"), 3);
        Assert.Equal(0f, table.GetSubtitleLength(null));
        Assert.Contains(("Subtitle Length: 3.300s", ColorPalette.Gold), table.GetCellColoredTooltipTexts(0, 0));
        // The key announcement_welcome has a custom timing for its translation, so that cell shows
        // the custom length. The row keyed "nokey" falls back to the estimate.
        Assert.Contains(("Custom Subtitle Length: 5.250s", ColorPalette.Gold), table.GetCellColoredTooltipTexts(0, 1));
        Assert.Contains(("Subtitle Length: 1.300s", ColorPalette.Gold), table.GetCellColoredTooltipTexts(1, 1));
    }

    [Fact]
    public void LoaderModulesAreEnabledAndDisabledAndPatchedOnlyOnce()
    {
        World.Frame();
        var text = Assert.Single(UnityEngine.Object.LiveObjects.OfType<TextMeshProUGUI>(), t => t.text == "Quit");

        WKLocalizationLoaderWrapper.DisableModule("RoachTraderSubtitlePatch");
        WKLocalizationLoaderWrapper.EnableModule("MotherSubtitlePatch");
        WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
        Assert.True(FontAssetPatch.IsPatched);
        Assert.Equal("Je te vois, petit.", CL_LocalizationManager.GetLocalization("mother", "mother_greeting"));
        Assert.Equal("Roaches for sale!", CL_LocalizationManager.GetLocalization("roachtrader", "trader_hello"));

        // The font is cleared and FontAssetPatch is enabled a second time, but the font stays
        // null, so the patch's work is not redone once it has been applied.
        text.font = null;
        WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
        Assert.Null(text.font);

        // After disabling, IsPatched stays true, yet the mother line returns to the English
        // original, so the module's switch decides which text is used.
        WKLocalizationLoaderWrapper.DisableModule("MotherSubtitlePatch");
        Assert.True(MotherSubtitlePatch.IsPatched);
        Assert.Equal("I see you, little one.", CL_LocalizationManager.GetLocalization("mother", "mother_greeting"));

        WKLocalizationLoaderWrapper.EnableModule("MainMenuPatch");
        // MainMenuPatch has no IsEnabled field for the wrapper to find, so the lookup reports
        // false even after EnableModule.
        Assert.False(WKLocalizationLoaderWrapper.TryGetModuleClassField("MainMenuPatch", "IsEnabled", out _));
    }
}
