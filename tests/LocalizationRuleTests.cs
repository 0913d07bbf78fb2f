/*
 * Exercises the translation catalog and exporter only through their public calls. Texts registered
 * by group, subgroup and key are read back with GetAllTranslations. A group is dumped to a
 * dictionary or written as a JSON file. Each test builds its own catalog, group or exporter, so no
 * state carries between tests.
 */
using System.Collections.Generic;
using System.IO;
using WKLocalizationDebugger.Localization;
using Xunit;

/// <summary>The catalog's groups, subgroups and keys, and the exporter's forms and paths.</summary>
public class LocalizationRuleTests
{
    [Fact]
    public void OriginalAndTranslatedTextsMeetUnderOneKeyAndPathsNameGroupAndSubgroup()
    {
        var catalog = new TranslationCatalog();
        // Original and translated text registered under the same key "grip" must end up in one
        // entry holding both.
        catalog.RegisterOriginalText("Perks", "PerkTitles", "grip", "Strong Grip");
        catalog.RegisterTranslatedText("Perks", "PerkTitles", "grip", "Poigne");
        // A null key still adds an entry of its own, which is why the subgroup counts 2 below.
        catalog.RegisterTranslatedText("Perks", "PerkTitles", null, "Sans clé");
        catalog.RegisterTranslation("Perks", "Other", new Translation("k", "Original"));
        // The second Translation for "k" carries a null original. The test expects the single
        // resulting entry to hold that null beside "Traduit", so the later registration replaces
        // the fields instead of filling only the gaps.
        catalog.RegisterTranslation("Perks", "Other", new Translation("k", null, "Traduit"));

        var all = catalog.GetAllTranslations();
        // Names are "Group.Subgroup" and follow registration order.
        Assert.Equal(["Perks.PerkTitles", "Perks.Other"], all.ConvertAll(t => t.name));
        var grip = all[0].translations[0];
        Assert.Equal(("grip", "Strong Grip", "Poigne"), (grip.Key, grip.OriginalText, grip.TranslatedText));
        Assert.Equal(2, all[0].translations.Count);
        var other = Assert.Single(all[1].translations);
        Assert.Equal((null, "Traduit"), (other.OriginalText, other.TranslatedText));
    }

    [Fact]
    public void SubgroupFindsEntriesAddedToItsListWithoutTheLookupTable()
    {
        var subgroup = new TranslationSubgroup("Sub");
        subgroup.Translations.Add(new Translation("direct", "Direct"));
        // The entry was added to the list directly, yet registering by its key updates that entry
        // instead of appending a second one.
        subgroup.RegisterTranslatedText("direct", "Direct translated");

        Assert.Single(subgroup.Translations);
        Assert.Equal("Direct translated", subgroup.Translations[0].TranslatedText);
    }

    [Fact]
    public void ExporterDumpsBareStringsOrKeyedObjectsPreferringTranslations()
    {
        var exporter = new TranslationExporter();
        var group = new TranslationGroup("MainMenu");
        // A keyless entry alone in its subgroup dumps as a bare string rather than an object.
        group.RegisterTranslatedText("VersionText", null, "Version");
        group.RegisterOriginalText("PageTitles", "Settings", "Settings");
        group.RegisterTranslatedText("PageTitles", "Settings", "Paramètres");
        group.RegisterOriginalText("PageTitles", "Quit", "Quit");
        // The keyless entry among keyed ones is dropped from the object form, and the empty
        // subgroup is left out of the dump entirely.
        group.RegisterOriginalText("PageTitles", null, "Keyless among keyed");
        group.CreateOrGetTranslationSubgroup("Empty");

        var dump = exporter.DumpTranslationGroup(group);

        Assert.Equal(["VersionText", "PageTitles"], dump.Keys);
        Assert.Equal("Version", dump["VersionText"]);
        // "Settings" prefers its translation, while "Quit" has none and falls back to its
        // original.
        Assert.Equal(new Dictionary<string, string> { ["Settings"] = "Paramètres", ["Quit"] = "Quit" }, dump["PageTitles"]);
    }

    [Fact]
    public void ExporterWritesNothingForAMissingFolderOrAnEmptyGroup()
    {
        var exporter = new TranslationExporter();
        var folder = Directory.CreateTempSubdirectory("wk-export-rules").FullName;
        var group = new TranslationGroup("Trinkets");
        group.RegisterOriginalText("TrinketTitles", "Pebble", "Pebble");

        // A folder that does not exist gets no file and is not created.
        exporter.ExportTranslationGroup(group, Path.Combine(folder, "missing"));
        exporter.ExportTranslationGroup(new TranslationGroup("Empty"), folder);
        Assert.Empty(Directory.GetFileSystemEntries(folder));

        exporter.ExportTranslationGroup(group, folder);
        // The file is named after the group and indented by two spaces. Carriage returns are
        // stripped so the check holds on any line ending.
        Assert.Equal("{\n  \"TrinketTitles\": {\n    \"Pebble\": \"Pebble\"\n  }\n}", File.ReadAllText(Path.Combine(folder, "Trinkets.json")).Replace("\r", ""));
    }
}
