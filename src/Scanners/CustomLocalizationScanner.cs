/*
 * Reads the text that the optional localization loader currently holds. For each named module it
 * resolves the module class through WKLocalizationLoaderWrapper and walks the class's public
 * static fields. Each opted-in string or string dictionary is registered as translated text under
 * the group paired with that module. If the loader is not installed or a module class is not
 * found, that module is skipped and no error is raised.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class CustomLocalizationScanner : TranslationScanner
{
    public CustomLocalizationScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        // Each call pairs a loader module class name with a group name. The group names match
        // those the other scanners use for original text, such as Achievements, Cosmetics and
        // QuietOS.
        ScanModule("AchievementPatch", "Achievements");
        ScanModule("AnnouncementSubtitlePatch", "AnnouncementSubtitles");
        ScanModule("ClosedCaptionSubtitlePatch", "ClosedCaptionSubtitles");
        ScanModule("CosmeticPatch", "Cosmetics");
        ScanModule("DeathTextPatch", "DeathTexts");
        ScanModule("DocumentPatch", "Documents");
        ScanModule("FacilityUpgradePatch", "FacilityUpgrades");
        ScanModule("GamemodePatch", "Gamemodes");
        ScanModule("GameplayTextPatch", "GameplayTexts");
        ScanModule("ItemPatch", "Items");
        ScanModule("LocationNamePatch", "LocationNames");
        ScanModule("MainMenuPatch", "MainMenu");
        ScanModule("MotherSubtitlePatch", "MotherSubtitles");
        ScanModule("NotePatch", "Notes");
        ScanModule("ObjectivePatch", "Objectives");
        ScanModule("PerkPatch", "Perks");
        ScanModule("ProgressionUnlockPatch", "ProgressionUnlocks");
        ScanModule("QuietOSPatch", "QuietOS");
        ScanModule("RecordingSubtitlePatch", "RecordingSubtitles");
        ScanModule("RoachTraderSubtitlePatch", "RoachTraderSubtitles");
        ScanModule("ScoreScreenPatch", "ScoreScreen");
        ScanModule("StaticTextPatch", "StaticTexts");
        ScanModule("TextScrawlPatch", "TextScrawls");
        ScanModule("TrinketPatch", "Trinkets");
    }

    public void ScanModule(string moduleName, string groupName)
    {
        if (WKLocalizationLoaderWrapper.TryGetModuleClass(moduleName, out var moduleClass))
        {
            ScanType(moduleClass, groupName);
        }
    }

    public void ScanType(Type type, string groupName)
    {
        if (type == null) return;

        // MEMBER_FLAGS yields public static fields, including those declared on base classes.
        var fields = type.GetFields(WKLocalizationLoaderWrapper.MEMBER_FLAGS);
        if (fields == null) return;
        Array.ForEach(fields, (i) => HandleStaticField(i, groupName));
    }

    public void HandleStaticField(FieldInfo fieldInfo, string groupName)
    {
        if (fieldInfo == null) return;

        // Only fields that opt in to Json.NET serialization count: JsonIgnore excludes a field,
        // and a field without JsonProperty is skipped too. Field types other than string and
        // Dictionary<string, string> are ignored.
        var jsonIgnoreAttribute = fieldInfo.GetCustomAttribute<JsonIgnoreAttribute>();
        if (jsonIgnoreAttribute != null) return;
        var jsonPropertyAttribute = fieldInfo.GetCustomAttribute<JsonPropertyAttribute>();
        if (jsonPropertyAttribute == null) return;

        if (fieldInfo.FieldType == typeof(string))
        {
            HandleStaticStringField(fieldInfo, groupName);
        }
        else if (fieldInfo.FieldType == typeof(Dictionary<string, string>))
        {
            HandleStaticDictionaryField(fieldInfo, groupName);
        }
    }

    public void HandleStaticStringField(FieldInfo fieldInfo, string groupName)
    {
        if (fieldInfo?.FieldType != typeof(string)) return;
        // GetValue(null) reads the static value. A null string registers nothing; otherwise the
        // field name is the field key and no entry key is given.
        var text = fieldInfo.GetValue(null) as string;
        if (text == null) return;
        RegisterTranslatedText(groupName, fieldInfo.Name, null, text);
    }

    public void HandleStaticDictionaryField(FieldInfo fieldInfo, string groupName)
    {
        if (fieldInfo?.FieldType != typeof(Dictionary<string, string>))
        {
            return;
        }
        var dict = fieldInfo.GetValue(null) as Dictionary<string, string>;
        if (dict == null || dict.Count == 0) return;
        // Each pair becomes one entry under the field name, keyed by the dictionary key: a field
        // Titles holding A mapped to B registers key A with text B.
        foreach (var kvp in dict)
        {
            RegisterTranslatedText(groupName, fieldInfo.Name, kvp.Key, kvp.Value);
        }
    }
}
