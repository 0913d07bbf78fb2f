// Stand-in for the localization loader plug-in, which the debugger reaches only by reflection: it loads the
// translator's files, one <Group>.json per group as the Export tab writes them, into its modules' fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BepInEx;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WKLocalizationLoader.Modules;

namespace WKLocalizationLoader
{
    [BepInPlugin(PLUGIN_GUID, "WKLocalizationLoader", "0.1.0")]
    public class Plugin : BaseUnityPlugin
    {
        public const string PLUGIN_GUID = "example-author.wk-localization-loader";

        /// <summary>The group file each module loads from; a subgroup of the file fills the field of its name.</summary>
        public static readonly Dictionary<Type, string> ModuleGroups = new()
        {
            [typeof(AnnouncementSubtitlePatch)] = "AnnouncementSubtitles",
            [typeof(AnnouncementSubtitleTimingPatch)] = "AnnouncementSubtitles",
            [typeof(RecordingSubtitlePatch)] = "RecordingSubtitles",
            [typeof(RecordingSubtitleTimingPatch)] = "RecordingSubtitles",
            [typeof(MotherSubtitlePatch)] = "MotherSubtitles",
            [typeof(RoachTraderSubtitlePatch)] = "RoachTraderSubtitles",
            [typeof(MainMenuPatch)] = "MainMenu",
            [typeof(NotePatch)] = "Notes",
        };

        private void Awake()
        {
            var folder = Config.Bind("General", "TranslationFolder", Path.Combine(Paths.PluginPath, "WKLocalizationLoader"), "").Value;
            FontAssetPatch.FontFilePath = Config.Bind("General", "FontFilePath", Path.Combine(folder, "font.ttf"), "").Value;

            foreach (var (module, group) in ModuleGroups)
            {
                var file = Path.Combine(folder, group + ".json");
                if (!File.Exists(file)) continue;

                var subgroups = JObject.Parse(File.ReadAllText(file));
                foreach (var field in module.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.GetCustomAttribute<JsonPropertyAttribute>() != null && subgroups[field.Name] is JToken subgroup)
                        field.SetValue(null, subgroup.ToObject(field.FieldType));
                }
            }
        }
    }
}
