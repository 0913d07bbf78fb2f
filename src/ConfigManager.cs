/*
 * Binds the plugin's settings in the BepInEx configuration under dotted section names and exposes
 * each entry as a static property for the rest of the plugin. Initialize must run during plugin
 * start-up before any property is read. Until then every property is null, and it stays null if
 * Initialize got a null plugin.
 */
using BepInEx.Configuration;
using UnityEngine;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger;

public static class ConfigManager
{
    public static ConfigEntry<KeyCode> ToggleWindowKey { get; internal set; }
    public static ConfigEntry<string> FontFilePath { get; internal set; }
    public static ConfigEntry<int> FontSampleSize { get; internal set; }
    public static ConfigEntry<string> ExportFolderPath { get; internal set; }
    public static ConfigEntry<KeyCode> PreviewPreviousKey { get; internal set; }
    public static ConfigEntry<KeyCode> PreviewNextKey { get; internal set; }
    public static ConfigEntry<KeyCode> ToggleTranslationKey { get; internal set; }

    public static void Initialize(BepInEx.BaseUnityPlugin plugin)
    {
        if (plugin == null) return;
        var config = plugin.Config;

        // A default of KeyCode.None means the window toggle has no key until the user assigns one
        // in the configuration.
        ToggleWindowKey = config.Bind("UI.Window", "ToggleWindowKey", KeyCode.None, "");

        FontFilePath = config.Bind("UI.Font", "FontFilePath", "", "");
        FontSampleSize = config.Bind("UI.Font", "FontSampleSize", 16, "");

        ExportFolderPath = config.Bind("Translation.Export", "ExportFolderPath", "", "");

        // Preview paging defaults to PageUp and PageDown, while the translation toggle starts
        // unbound like the window key.
        PreviewPreviousKey = config.Bind("Translation.Preview", "PreviewPreviousKey", KeyCode.PageUp, "");
        PreviewNextKey = config.Bind("Translation.Preview", "PreviewNextKey", KeyCode.PageDown, "");
        ToggleTranslationKey = config.Bind("Translation.Preview", "ToggleTranslationKey", KeyCode.None, "");
    }
}
