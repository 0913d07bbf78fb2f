/*
 * Drives each scanner's Handle methods with hand-built game objects and checks what they record in
 * a shared catalog. Texts flattens the catalog into "Group.Subgroup" names mapped to plain
 * strings, so each assertion reads as a list. The tests also pin down which inputs are skipped:
 * unchosen disks, hidden tracks, unannounced achievements and files without an id.
 */
using System.Collections.Generic;
using System.Linq;
using WKLocalizationDebugger.Localization;
using WKLocalizationDebugger.Scanners;
using Xunit;

/// <summary>The rules by which the scanners pick texts out of the game's objects.</summary>
public class ScannerRuleTests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so each test starts with an empty catalog.
    /// </summary>
    private readonly TranslationCatalog catalog = new();

    /// <summary>
    /// An entry shows as its key alone when key and original text match, else as "key=original",
    /// for example "Endless=Endless Capsule". Translated text is never shown here.
    /// </summary>
    private Dictionary<string, List<string>> Texts() => catalog.GetAllTranslations()
        .ToDictionary(t => t.name, t => t.translations.Select(e => e.Key == e.OriginalText ? e.Key : $"{e.Key}={e.OriginalText}").ToList());

    [Fact]
    public void ItemDataStringsAreReadAsDiskWhenTheFirstIsANameElseAsNotes()
    {
        var scanner = new ItemScanner(catalog);
        // The first string "name:Logs:x" makes this list a disk. The "file:text" and "file:image"
        // lines give file names, and only text files give document texts. "file:text:short" has
        // too few parts and adds nothing, and "text:ignored" is not taken as a note.
        scanner.HandleItemDataStrings(["name:Logs:x", "file:text:readme:Read me.", "file:image:photo:pixels", "file:text:short", "text:ignored"]);
        // An Item's first string is not a name, so its data is read as notes. Text after the
        // "text:" prefix keeps its own colon, and the "file:" line adds no file. Single and Random
        // text modules add their strings as notes too.
        scanner.HandleItem(new Item
        {
            data = ["text:Remember: the valve.", "file:text:a:b"],
            dataModules = [new Item_Data_Text_Single { text = "Single" }, new Item_Data_Text_Random { strings = ["One", "Two"] }],
        });

        var texts = Texts();
        Assert.Equal(["Logs"], texts["QuietOS.FolderNames"]);
        Assert.Equal(["readme", "photo"], texts["QuietOS.FileNames"]);
        Assert.Equal(["Read me."], texts["Documents.DocumentTexts"]);
        Assert.Equal(["Remember: the valve.", "Single", "One", "Two"], texts["Notes.NoteTexts"]);
    }

    [Fact]
    public void QuietOSDisksFollowTheirChoiceAndSelectorAndWalkFolders()
    {
        var scanner = new QuietOSScanner(catalog);
        OS_Filesystem.FileInfo File(string name, string data = null) => new() { name = name, type = OS_Filesystem.FileInfo.fileType.DOCUMENT, data = data };
        // A DISK_CHOICE disk records its own name, then scans only chosenDisk and never
        // randomDisks.
        scanner.HandleDiskData(new OS_DiskData
        {
            diskName = "Choice",
            type = OS_DiskData.DiskDataType.DISK_CHOICE,
            chosenDisk = new OS_DiskData { diskName = "Chosen", files = [File("chosen.txt")] },
            randomDisks = [new OS_DiskData { diskName = "NotChosen" }],
        });
        // With a selector index of 1, only that selector's files count, and the disk's own files
        // list is ignored.
        scanner.HandleDiskData(new OS_DiskData
        {
            diskName = "Selector",
            useRandomSelector = true,
            selectedDisk = 1,
            diskDataSelectors = [new() { files = [File("skipped.txt")] }, new() { files = [File("selected.txt")] }],
            files = [File("unused.txt")],
        });
        // A selectedDisk of -1 takes every selector, in order.
        scanner.HandleDiskData(new OS_DiskData
        {
            diskName = "AllSelectors",
            useRandomSelector = true,
            selectedDisk = -1,
            diskDataSelectors = [new() { files = [File("first.txt")] }, new() { files = [File("second.txt")] }],
        });
        // Children of a folder are walked. DOCUMENT text comes from data, while DOCUMENT_NONTEXT
        // ignores data and reads textAssetData. An image adds only its name.
        scanner.HandleFileInfo(new OS_Filesystem.FileInfo
        {
            name = "folder",
            type = OS_Filesystem.FileInfo.fileType.FOLDER,
            children = [File("inline.txt", "Inline"), new() { name = "asset.txt", type = OS_Filesystem.FileInfo.fileType.DOCUMENT_NONTEXT,
                data = "Hidden", textAssetData = new UnityEngine.TextAsset("From asset") }, new() { name = "pic", type = OS_Filesystem.FileInfo.fileType.IMAGE, data = "x" }],
        });

        var texts = Texts();
        Assert.Equal(["Choice", "Chosen", "Selector", "AllSelectors", "folder"], texts["QuietOS.FolderNames"]);
        Assert.Equal(["chosen.txt", "selected.txt", "first.txt", "second.txt", "inline.txt", "asset.txt", "pic"], texts["QuietOS.FileNames"]);
        Assert.Equal(["Inline", "From asset"], texts["Documents.DocumentTexts"]);
    }

    [Fact]
    public void SessionEventModulesAreFollowedThroughEveryNestingModule()
    {
        // randomLines is true only when lines are given. In that case each line is recorded and
        // the scrawl itself is skipped, as "SKIPPED" shows.
        SessionEventModule Text(string scrawl, params string[] lines) =>
            new SessionEventModule_TextEvent { playScrawl = scrawl, randomLines = lines.Length > 0, lines = lines.ToList() };
        // Text modules nested in a sequencer's events, in AddModuleAfterTrigger and in a
        // CameraDirectionCheck's modulesOnCheck are all reached.
        new TextScrawlScanner(catalog).HandleSessionEvent(new SessionEvent
        {
            modules =
            [
                Text("PLAIN"),
                Text("SKIPPED", "RANDOM A", "RANDOM B"),
                new SessionEventModule_ModuleSequencer { sequenceEvents = [new() { modules = [Text("SEQUENCED")] }] },
                new SessionEventModule_AddModuleAfterTrigger { modules = [new SessionEventModule_CameraDirectionCheck { modulesOnCheck = [Text("DEEP")] }] },
            ],
        });
        // Engraved door headers are stored wrapped in a red color tag.
        new TextScrawlScanner(catalog).HandleEngravedDoor(new DEN_EngravedDoor { headerStrings = ["ABANDON"] });

        Assert.Equal(["PLAIN", "RANDOM A", "RANDOM B", "SEQUENCED", "DEEP", "<color=red>ABANDON</color>"], Texts()["TextScrawls.ScrawlTextTemplates"]);
    }

    [Fact]
    public void GamemodeCapsuleNamesAndMedalAndModifierTextsAreBuilt()
    {
        var scanner = new GamemodeScanner(catalog);
        // Without useCustomCapsuleName, capsuleName is ignored and the gamemode name serves as
        // both key and text. Each setting's nameAppend gets a leading "-", so a default setting
        // yields "-" alone.
        scanner.HandleGamemode(new M_Gamemode { gamemodeName = "Campaign", capsuleName = "Unused", gamemodeSettings = [new() { title = "Hard", nameAppend = "Hard" }, new()] });
        // medalAppend is concatenated to each medal title, turning "Gold" into "Gold Medal". The
        // null medal is skipped.
        scanner.HandleGamemode(new M_Gamemode
        {
            gamemodeName = "Endless",
            useCustomCapsuleName = true,
            capsuleName = "Endless Capsule",
            gamemodeModule = new GamemodeModule_Challenge { medalAppend = " Medal", medals = [new() { medalTitle = "Gold" }, null] },
        });

        var texts = Texts();
        Assert.Equal(["Campaign", "Endless=Endless Capsule"], texts["Gamemodes.CapsuleNames"]);
        Assert.Equal(["Gold Medal"], texts["Gamemodes.GamemodeMedalTitles"]);
        Assert.Equal(["-Hard", "-"], texts["Gamemodes.ModifierAppends"]);
    }

    [Fact]
    public void TextsThatDependOnAFlagOrATemplate()
    {
        // Only an unlock with showProgression gets a progress template, keyed by its id and ending
        // in the progressionString. Both unlock titles are recorded regardless.
        new ProgressionUnlockScanner(catalog).HandleProgressionUnlock(new ProgressionUnlock { id = "bank", unlockTitle = "Bank", showProgression = true, progressionString = "roaches" });
        new ProgressionUnlockScanner(catalog).HandleProgressionUnlock(new ProgressionUnlock { id = "hidden", unlockTitle = "Hidden" });
        // Only announced achievements add their name as a title, and announceText is not among the
        // titles.
        new AchievementScanner(catalog).HandleAchievementCollection(new CL_AchievementManager.AchievementCollection
        {
            achievements = [new GameAchievement { name = "Shown", announce = true, announceText = "Said" }, new GameAchievement { name = "Quiet" }],
        });
        var ui = new UIScanner(catalog);
        // The prefix is stored with a "{value}" placeholder appended.
        ui.HandleStatText(new UT_StatText { textPrefix = "Time: " });
        // Only tracks with showTrackName set are recorded.
        ui.HandleRadioStation(new ENV_RadioStation { stationName = "KTWR", tracks = [new() { trackName = "Shown", showTrackName = true }, new() { trackName = "Hidden" }] });
        // A bankTarget of 50 becomes the fixed text "BANK 50 ROACHES".
        new ObjectiveScanner(catalog).HandleRoachCollector(new CH_RoachCollector { bankTarget = 50 });

        var texts = Texts();
        Assert.Equal(["bank=Progress: {current}/{required} roaches"], texts["ProgressionUnlocks.UnlockProgressTextTemplates"]);
        Assert.Equal(["Bank", "Hidden"], texts["ProgressionUnlocks.UnlockTitles"]);
        Assert.Equal(["Shown"], texts["Achievements.AchievementTitles"]);
        Assert.Equal(["Time: {value}"], texts["ScoreScreen.StatTextTemplates"]);
        Assert.Equal(["Shown"], texts["GameplayTexts.RadioTrackNames"]);
        Assert.Equal(["BANK 50 ROACHES"], texts["Objectives.ObjectiveTitleTemplates"]);
    }

    [Fact]
    public void VanillaLocalizationFilesKeepTheirKeysUnderTheirIdsGroup()
    {
        var scanner = new VanillaLocalizationScanner(catalog);
        // The file's id picks the destination, and "printer" maps to Notes.PrinterTexts.
        scanner.HandleLocalizationTextAsset(new UnityEngine.TextAsset("""{ "id": "printer", "lines": { "p1": "Printing" } }"""));
        // An unmapped id gets a group and subgroup both named after it.
        scanner.HandleLocalizationTextAsset(new UnityEngine.TextAsset("""{ "id": "newtable", "lines": { "n1": "New" } }"""));
        // A file with no id adds nothing, so only two names exist below.
        scanner.HandleLocalizationTextAsset(new UnityEngine.TextAsset("""{ "lines": { "x": "No id" } }"""));

        var texts = Texts();
        Assert.Equal(["p1=Printing"], texts["Notes.PrinterTexts"]);
        Assert.Equal(["n1=New"], texts["newtable.newtable"]);
        Assert.Equal(2, texts.Count);
    }
}
