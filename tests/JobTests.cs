/*
 * Runs each of the plug-in's jobs on the sample world: start-up registration, opening and closing
 * the window, scanning, export, the preview tables and keys, and the settings tab. Most tests act
 * as a player would, passing World.Frame commands such as click, type, hover and key, and then
 * reading back the frame's recorded text. World.Control finds a control in a frame's text (the
 * controls record a bracketed number before each label) when its label alone is not enough to
 * click it. The tests share static state: the open window, the catalog, the config entries and the
 * cfg file. So each test either tolerates what an earlier test left or restores it in a finally
 * block.
 */
using System.IO;
using System.Linq;
using BepInEx.Bootstrap;
using UnityEngine;
using UnityEngine.EventSystems;
using WKLib.API;
using WKLocalizationDebugger;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.IMGUI.Tabs;
using WKLocalizationDebugger.Scanners;
using Xunit;

/// <summary>One test a job of the plug-in, run through the start's host on the sample world.</summary>
public class JobTests
{
    [Fact]
    public void StartRegistersTheWindowAndTabAndBuildsTheCatalogAndScanners()
    {
        // A frame is run first so the start has happened before anything it registers is checked.
        World.Frame();

        var api = WKLibAPI.Instances.Single(a => a.Windows.Contains(Plugin.Window));
        Assert.Same(Plugin.Tab, api.ModTab);
        Assert.True(Chainloader.PluginInfos.ContainsKey(Plugin.PLUGIN_GUID));
        // All sixteen translation scanners must fill the one shared catalog, and audio clips are
        // the only preview scanner.
        Assert.Equal(16, ScannerManager.TranslationScanners.Count);
        Assert.All(ScannerManager.TranslationScanners, s => Assert.Same(TranslationManager.Catalog, ((TranslationScanner)s).Catalog));
        Assert.IsType<AudioClipScanner>(Assert.Single(ScannerManager.PreviewScanners));
        Assert.NotNull(TranslationManager.Exporter);
        Assert.Equal(KeyCode.PageDown, ConfigManager.PreviewNextKey.Value);
        // The cfg file already holds the export folder key after start alone, because binding an
        // entry saves the file.
        Assert.Contains("ExportFolderPath = ", File.ReadAllText(Path.Combine(World.ConfigFolder, Plugin.PLUGIN_GUID + ".cfg")));
    }

    [Fact]
    public void WindowOpensAndClosesFromTheModListHotkeyAndCloseButtonButNotOverTheOSScreen()
    {
        // An earlier test may have left the window open, so it is closed first to start from a
        // known state.
        if (World.Frame().Contains("=== WKLocalizationDebugger")) World.Frame("click x");
        var input = EventSystem.current.currentInputModule.input;

        // Opening frees the cursor, locks the player's input and turns IME composition on. Closing
        // restores all three.
        Assert.Contains("=== WKLocalizationDebugger", World.Frame("click Open window"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.True(CL_GameManager.gMan.lockPlayerInput);
        Assert.Equal(IMECompositionMode.On, input.imeCompositionMode);

        Assert.DoesNotContain("=== WKLocalizationDebugger", World.Frame("click x"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(CL_GameManager.gMan.lockPlayerInput);
        Assert.Equal(IMECompositionMode.Auto, input.imeCompositionMode);

        // The hotkey is set only for this test and reset to None in finally, because the config
        // value is shared and saved to the file.
        ConfigManager.ToggleWindowKey.Value = KeyCode.F5;
        try
        {
            Assert.Contains("=== WKLocalizationDebugger", World.Frame("key F5"));
            // The second press closes the window, although the text recorded in that frame still
            // holds a Close window button.
            Assert.Contains("<Close window>", World.Frame("key F5"));
            Assert.False(World.Window.isOpen);

            // While the game's OS screen is in use, the hotkey must not open the window.
            OS_Manager.inUse = true;
            World.Frame("key F5");
            Assert.False(World.Window.isOpen);
        }
        finally
        {
            OS_Manager.inUse = false;
            ConfigManager.ToggleWindowKey.Value = KeyCode.None;
        }
    }

    [Fact]
    public void WindowStartsOnSettingsAndAChosenTabReloadsItsData()
    {
        // A fresh window, not the registered one, is used to check the default tab and the fixed
        // tab order.
        var window = new WKLocalizationDebugger.IMGUI.PluginWindow();
        Assert.IsType<SettingsTab>(window.ActiveTab);
        Assert.Equal(["Scan", "Export", "Preview", "Settings"], window.TabNames);

        World.ScanAll();
        // Showing Export after a scan gives the tab the catalog's own group list, not a copy.
        World.Show("Export");

        Assert.IsType<ExportTab>(World.Window.ActiveTab);
        Assert.Same(TranslationManager.Catalog.TranslationGroups, ((ExportTab)World.Window.ActiveTab).Groups);
        // Select All ticks every group, Trinkets among them.
        Assert.Contains("[x] Trinkets", World.Frame("click Select All"));
    }

    [Fact]
    public void ScanPutsEachScannersTextsIntoTheCatalogUnderItsGroups()
    {
        var frame = World.Show("Scan");
        // Ticked boxes are rewritten as empty ones, so the check passes whether or not an earlier
        // test left these boxes ticked.
        Assert.Contains("[ ] Vanilla Localizations", frame.Replace("[x]", "[ ]"));
        Assert.Contains("[ ] Audio Clips", frame.Replace("[x]", "[ ]"));

        World.ScanAll();

        var groups = TranslationManager.Catalog.TranslationGroups.Select(g => g.GroupName).ToList();
        // Subset is used rather than equality, so extra groups found by the scan do not fail the
        // test.
        Assert.Subset(groups.ToHashSet(), new[] { "AnnouncementSubtitles", "MotherSubtitles", "Gamemodes", "LocationNames", "Cosmetics",
            "Trinkets", "Perks", "FacilityUpgrades", "ProgressionUnlocks", "Achievements", "Objectives", "Items", "QuietOS",
            "TextScrawls", "MainMenu", "GlobalTexts", "Documents", "Notes" }.ToHashSet());
        // Each catalog path is the group name and the label joined by a dot, mapped here to that
        // label's lines.
        var paths = TranslationManager.Catalog.GetAllTranslations().ToDictionary(t => t.name, t => t.translations);
        Assert.Equal("Welcome, climber.<delay=1.5> Mind the gap.",
            paths["AnnouncementSubtitles.AnnouncementSubtitles"].Single(t => t.Key == "announcement_welcome").OriginalText);
        Assert.Contains(paths["Trinkets.TrinketTitles"], t => t.Key == "Pebble" && t.OriginalText == "Pebble");
        // Texts of live TextMeshProUGUI components land in GlobalTexts, under a label that names
        // the component type.
        Assert.Contains(paths["GlobalTexts.From'TextMeshProUGUI'"], t => t.OriginalText == "Quit");
    }

    [Fact]
    public void CustomLocalizationScanPutsTheLoadersTranslationsBesideTheOriginals()
    {
        var frame = World.Show("Scan");
        // Vanilla is ticked beside Custom, so the originals are scanned and the loader's
        // translations are set next to them.
        World.Frame("click Deselect All");
        World.Frame("click Vanilla Localizations");
        World.Frame("click Custom Localizations (from WKLocalizationLoader)");
        // The Scan button is clicked by the number World.Control found in the first frame, which
        // assumes the button keeps that number across these frames.
        World.Frame("click " + World.Control(frame, "<Scan>"));

        var lines = TranslationManager.Catalog.GetAllTranslations().ToDictionary(t => t.name, t => t.translations);
        var welcome = lines["AnnouncementSubtitles.AnnouncementSubtitles"].Single(t => t.Key == "announcement_welcome");
        Assert.Equal("Welcome, climber.<delay=1.5> Mind the gap.", welcome.OriginalText);
        Assert.Equal("Bienvenue, grimpeur.<delay=1.5> Attention à la marche.", welcome.TranslatedText);
        Assert.Equal("Version française", Assert.Single(lines["MainMenu.VersionText"]).TranslatedText);
    }

    [Fact]
    public void AudioClipScanFindsTheClipsAndTheRadioClipsBySubtitle()
    {
        var frame = World.Show("Scan");
        World.Frame("click Deselect All");
        World.Frame("click Audio Clips");
        World.Frame("click " + World.Control(frame, "<Scan>"));

        // Clips are found by the key of their announcement line and radio clips by subtitle text,
        // while station_noise is not found.
        Assert.True(AudioClipScanner.TryGetAudioClip("announcement_welcome", out var clip));
        Assert.Equal(4.2f, clip.length);
        Assert.True(AudioClipScanner.TryGetRadioClip("recording_engineer_01", out var radioClip));
        Assert.Equal("recording_engineer_01_clip", radioClip.name);
        Assert.False(AudioClipScanner.TryGetRadioClip("station_noise", out _));
    }

    [Fact]
    public void ExportWritesOneIndentedFilePerSelectedGroupIntoTheFolder()
    {
        // A new temporary folder means the single-file check sees only this export.
        var folder = Directory.CreateTempSubdirectory("wk-export").FullName;
        World.ScanAll();
        World.Show("Export");
        World.Frame("type ExportFolderPath=" + folder);
        var frame = World.Frame("click Deselect All");
        // Only AnnouncementSubtitles stays selected, so exactly one file is written, named after
        // the group.
        World.Frame("click AnnouncementSubtitles");
        World.Frame("click " + World.Control(frame, "<Export>"));

        var file = Assert.Single(Directory.GetFiles(folder));
        Assert.Equal("AnnouncementSubtitles.json", Path.GetFileName(file));
        // Carriage returns are stripped, so the check for a newline and four-space indent holds
        // with either line ending. The exported value is the loader's French text, which ScanAll
        // brings in as well.
        Assert.Contains("\n    \"announcement_welcome\": \"Bienvenue, grimpeur.", File.ReadAllText(file).Replace("\r", ""));

        // A tab that was never shown has no groups loaded and draws its empty text. It is drawn
        // straight through Host.Gui rather than through World.
        var emptyTab = new ExportTab();
        Host.Gui.BeginFrame();
        emptyTab.Draw(Host.Gui);
        Assert.Contains("No translations found.", Host.Gui.EndFrame());
    }

    [Fact]
    public void PreviewListsTheGroupPathsAndShowsAPickedGroupsLinesInTwoColumns()
    {
        World.ScanAll();
        var frame = World.Show("Preview");
        // Earlier tests may have left things open or closed. The dropdown, recorded with "v" while
        // closed, is opened by its number, and the "Preview implemented" foldout is opened if
        // needed. The other foldout must still be closed.
        if (frame.Contains(" v ")) frame = World.Frame("click 7");
        if (frame.Contains("+ Preview implemented")) frame = World.Frame("click " + World.Control(frame, "+ Preview implemented (6)"));
        Assert.Contains("+ Preview not implemented (", frame);

        // A click on the path selects its table, and the next frame draws it.
        frame = World.Frame("click MotherSubtitles.MotherSubtitles");
        frame = World.Frame();
        Assert.Contains("Entry count: 1", frame);
        // Each row is one line, with the original and translation cells joined by a bar, and each
        // cell has its own control number.
        Assert.Matches(@"\[\d+\] I see you, little one\. \| \[\d+\] Je te vois, petit\.", frame);

        // Hovering the original shows its key as a tooltip. Clicking the translation shows it in
        // the game's psychic communication HUD.
        Assert.Contains("tooltip: mother_greeting", World.Frame("hover I see you, little one."));
        World.Frame("click Je te vois, petit.");
        Assert.Equal("Je te vois, petit.", Object.FindAnyObjectByType<HUD_CustomElement_PsychicCommunication>().subtitle);
    }

    [Fact]
    public void EachPreviewTableShowsItsLineInTheGame()
    {
        World.ScanAll();
        var tab = World.Window.Tabs.OfType<PreviewTab>().Single();
        // Selects the row with the given key in column 1, the translation, which previews it in
        // the game.
        TranslationPreviewTable Pick(string path, string key)
        {
            tab.SetTable(path);
            tab.SelectedTable.SelectCell(tab.SelectedTable.Source.FindIndex(t => t.Key == key), 1);
            return tab.SelectedTable;
        }

        Pick("AnnouncementSubtitles.AnnouncementSubtitles", "announcement_welcome");
        Assert.Equal("announcement_welcome", AnnouncementController.instance.currentClip.name);
        Assert.Equal("Bienvenue, grimpeur.<delay=1.5> Attention à la marche.", AnnouncementController.instance.currentSubtitle);

        // The recording is then previewed in column 0: the radio plays the clip found by subtitle
        // and shows the English line.
        Pick("RecordingSubtitles.RecordingSubtitles", "recording_engineer_01").SelectCell(0, 0);
        var radio = Object.FindAnyObjectByType<ENV_Radio>().aud;
        Assert.True(radio.isPlaying);
        Assert.Equal("recording_engineer_01_clip", radio.clip.name);
        Assert.Equal("This is the engineer. The pumps are failing.", CL_UIManager.subtitle);

        Pick("RoachTraderSubtitles.RoachTraderSubtitles", "trader_hello");
        // The trader's line is shown with a colour tag in front of it.
        Assert.Equal("<color=#ad8157>Cafards à vendre !", CL_UIManager.subtitle);

        // The document key carries the audio path and the page marker. The reader gets the page
        // text without the marker and loads the tape's clip.
        Pick("Documents.DocumentTexts", "AudioClip:Audio/tape01:</page> Transcript of tape one.");
        var reader = Object.FindAnyObjectByType<App_DocumentReader>();
        Assert.Equal(["Transcript of tape one."], reader.pages);
        Assert.Equal("Transcript of tape one.", reader.pageText);
        Assert.Equal(0.25f, reader.loadedClip.length);

        Pick("Notes.NoteTexts", "Remember the valve.");
        Assert.Equal("Souviens-toi de la vanne.", Object.FindAnyObjectByType<HandItem_Note>().text.text);
    }

    [Fact]
    public void PreviewKeysMoveAndToggleTheSelectedLineWithTheWindowClosed()
    {
        World.ScanAll();
        var tab = World.Window.Tabs.OfType<PreviewTab>().Single();
        tab.SetTable("AnnouncementSubtitles.AnnouncementSubtitles");
        // Column 1 is selected, so PageDown previews the translation of row 1 and T then flips it
        // to the original.
        tab.SelectedTable.SelectCell(0, 1);
        if (World.Window.isOpen) World.Frame("click x");
        ConfigManager.ToggleTranslationKey.Value = KeyCode.T;
        try
        {
            // The keys work with the window closed: PageDown moves to row 1, keeps column 1, and
            // makes that row's clip current.
            World.Frame("key PageDown");
            Assert.Equal((1, 1), (tab.SelectedTable.SelectedIndex, tab.SelectedTable.SelectedColumn));
            Assert.Equal("announcement_shift_end", AnnouncementController.instance.currentClip.name);

            World.Frame("key T");
            Assert.Equal("The shift has ended.<br>Return to your quarters.", AnnouncementController.instance.currentSubtitle);
            Assert.Equal(0, tab.SelectedTable.SelectedColumn);

            // PageUp keeps the column 0 that T set, so row 0 shows the English welcome.
            World.Frame("key PageUp");
            Assert.Equal("Welcome, climber.<delay=1.5> Mind the gap.", AnnouncementController.instance.currentSubtitle);
        }
        finally
        {
            ConfigManager.ToggleTranslationKey.Value = KeyCode.None;
        }
    }

    [Fact]
    public void SettingsEditTheConfigTheTextSizeAndTheFont()
    {
        World.Show("Settings");
        var fontFile = Path.GetTempFileName();
        try
        {
            // A key typed by name is parsed into its KeyCode and saved to the cfg file at once.
            World.Frame("type PreviewNextKey=End");
            Assert.Equal(KeyCode.End, ConfigManager.PreviewNextKey.Value);
            Assert.Contains("PreviewNextKey = End", File.ReadAllText(Path.Combine(World.ConfigFolder, Plugin.PLUGIN_GUID + ".cfg")));

            // The two frames' texts are joined, so the check holds whichever frame first shows 20.
            // The slider clamps typed values to 8..32.
            Assert.Contains("slider 20 (8..32)", World.Frame("type slider=20") + World.Frame());
            Assert.Equal(20f, Host.Gui.Style.Layout.TextSize);

            World.Frame("type FontFilePath=" + fontFile);
            World.Frame("type FontSampleSize=24");
            World.Frame("click Load Font");
            // The loaded font is named by its file path, and its sample size comes from the typed
            // field.
            Assert.Equal(fontFile, Host.Gui.TextDrawer.Font.name);
            Assert.Equal(24, Host.Gui.TextDrawer.SampleSize);
            World.Frame("click Unload Font");
            Assert.Null(Host.Gui.TextDrawer.Font);
        }
        finally
        {
            // Restores the shared key, the text size and the file, so later tests start as before.
            ConfigManager.PreviewNextKey.Value = KeyCode.PageDown;
            Host.Gui.Style.Layout.TextSize = 16f;
            File.Delete(fontFile);
        }
    }
}
