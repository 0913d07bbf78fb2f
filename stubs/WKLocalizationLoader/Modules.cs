// Stand-in for the localization loader plug-in's modules (see Plugin.cs). A subtitle module is a Harmony patch
// on the game's localization lookup that, while the module is enabled, answers its table's lines in
// translation; the debugger applies the patches through its WKLocalizationLoaderWrapper.
using System.Collections.Generic;
using HarmonyLib;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

namespace WKLocalizationLoader.Modules
{
    public static class SubtitlePatch
    {
        /// <summary>The translated line when the module is enabled and the lookup is in its table; else the game's.</summary>
        public static string Translate(bool isEnabled, string moduleTable, Dictionary<string, string> lines, string table, string key, string original)
        {
            return isEnabled && table == moduleTable && key != null && lines != null && lines.TryGetValue(key, out var line) ? line : original;
        }
    }

    [HarmonyPatch(typeof(CL_LocalizationManager), nameof(CL_LocalizationManager.GetLocalization))]
    public static class AnnouncementSubtitlePatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, string> AnnouncementSubtitles;

        public static void Postfix(string table, string key, ref string __result) =>
            __result = SubtitlePatch.Translate(IsEnabled, "announcements", AnnouncementSubtitles, table, key, __result);
    }

    [HarmonyPatch(typeof(CL_LocalizationManager), nameof(CL_LocalizationManager.GetLocalization))]
    public static class RecordingSubtitlePatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, string> RecordingSubtitles;

        public static void Postfix(string table, string key, ref string __result) =>
            __result = SubtitlePatch.Translate(IsEnabled, "recordings", RecordingSubtitles, table, key, __result);
    }

    [HarmonyPatch(typeof(CL_LocalizationManager), nameof(CL_LocalizationManager.GetLocalization))]
    public static class MotherSubtitlePatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, string> MotherSubtitles;

        public static void Postfix(string table, string key, ref string __result) =>
            __result = SubtitlePatch.Translate(IsEnabled, "mother", MotherSubtitles, table, key, __result);
    }

    [HarmonyPatch(typeof(CL_LocalizationManager), nameof(CL_LocalizationManager.GetLocalization))]
    public static class RoachTraderSubtitlePatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, string> RoachTraderSubtitles;

        public static void Postfix(string table, string key, ref string __result) =>
            __result = SubtitlePatch.Translate(IsEnabled, "roachtrader", RoachTraderSubtitles, table, key, __result);
    }

    /// <summary>The translator's subtitle timings: the seconds at which each line's parts show.</summary>
    public static class AnnouncementSubtitleTimingPatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, List<float>> AnnouncementSubtitleTimings;
    }

    public static class RecordingSubtitleTimingPatch
    {
        public static bool IsEnabled, IsPatched;
        [JsonProperty] public static Dictionary<string, List<float>> RecordingSubtitleTimings;
    }

    /// <summary>Swaps the font of the game's loaded texts for the translation's font.</summary>
    public static class FontAssetPatch
    {
        public static bool IsEnabled, IsPatched;
        public static string FontFilePath;

        public static void PatchScriptableObjects()
        {
            var font = new Font(FontFilePath);
            foreach (var text in Resources.FindObjectsOfTypeAll<TextMeshPro>()) text.font = font;
            foreach (var text in Resources.FindObjectsOfTypeAll<TextMeshProUGUI>()) text.font = font;
        }
    }

    public static class MainMenuPatch
    {
        [JsonProperty] public static string VersionText;
        [JsonProperty] public static Dictionary<string, string> PageTitles;
    }

    public static class NotePatch
    {
        [JsonProperty] public static Dictionary<string, string> NoteTexts;
    }
}
