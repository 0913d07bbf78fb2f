/*
 * Fills the settings tab with config entries grouped under separators for the window key, text
 * size, font, export folder and translation preview keys. The font load buttons sit right below
 * the font path and sample size fields, so those values can be edited and then applied. Update is
 * empty, and all the work happens in Draw each frame.
 */
using BepInEx.Configuration;
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using System;
using WKLib.API.UI;
using WKLocalizationDebugger.IMGUI.Controls;

namespace WKLocalizationDebugger.IMGUI.Tabs
{
    public class SettingsTab : ITab
    {
        public string TabName { get; set; } = "Settings";

        public void Update()
        {
        }

        public void Draw(ImGui gui)
        {
            ImSeparator.Separator(gui, "UI.Window".AsSpan());
            gui.DrawConfigEntry(ConfigManager.ToggleWindowKey);

            ImSeparator.Separator(gui, "UI.TextSize".AsSpan());
            TextSizeSlider.Draw(gui);

            ImSeparator.Separator(gui, "UI.Font".AsSpan());
            gui.DrawConfigEntry(ConfigManager.FontFilePath);
            gui.DrawConfigEntry(ConfigManager.FontSampleSize);
            FontLoadControls.Draw(gui);

            ImSeparator.Separator(gui, "Translation.Export".AsSpan());
            gui.DrawConfigEntry(ConfigManager.ExportFolderPath);

            ImSeparator.Separator(gui, "Translation.Preview".AsSpan());
            gui.DrawConfigEntry(ConfigManager.PreviewPreviousKey);
            gui.DrawConfigEntry(ConfigManager.PreviewNextKey);
            gui.DrawConfigEntry(ConfigManager.ToggleTranslationKey);
        }
    }
}
