/*
 * Draws a row with Unload Font and Load Font buttons placed after a proportional left gap, and
 * applies or removes a custom font on the GUI's text drawer. LoadFont reads the path and sample
 * size from ConfigManager and does nothing unless the path names an existing file. UnloadFont
 * restores the default font.
 */
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using System.IO;
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public static class FontLoadControls
    {
        public static string UnloadFontLabel = "Unload Font";
        public static string LoadFontLabel = "Load Font";
        public static float LeftSpacingScale = 0.4f;

        public static void Draw(ImGui gui)
        {
            ImLayoutUtility.AddSpacing(gui);

            ImLayoutUtility.BeginHorizontal(gui, 0, 0);

            var rowWidth = ImLayoutUtility.GetLayoutWidth(gui);
            var rowHeight = ImLayoutUtility.GetRowHeight(gui);

            var leftSpacing = rowWidth * LeftSpacingScale;
            ImLayoutUtility.AddSpacing(gui, leftSpacing);

            var spacing = gui.Style.Layout.Spacing;
            // Example: rowWidth 500 with scale 0.4 leaves a 200 gap, and with spacing 10 each
            // button gets (500 - 200 - 10) / 2 = 145.
            var flexWidth = (rowWidth - leftSpacing - spacing) / 2;

            var buttonRect = ImLayoutUtility.AddLayoutRect(gui, flexWidth, rowHeight);
            if (ImButton.Button(gui, UnloadFontLabel.AsSpan(), buttonRect))
            {
                UnloadFont(gui);
            }

            ImLayoutUtility.AddSpacing(gui, spacing);

            buttonRect = ImLayoutUtility.AddLayoutRect(gui, flexWidth, rowHeight);
            if (ImButton.Button(gui, LoadFontLabel.AsSpan(), buttonRect))
            {
                LoadFont(gui);
            }

            ImLayoutUtility.EndHorizontal(gui);
        }

        public static void LoadFont(ImGui gui)
        {
            var fontFilePath = ConfigManager.FontFilePath?.Value;
            // A null, blank or nonexistent path returns silently without changing the current
            // font.
            if (string.IsNullOrWhiteSpace(fontFilePath) || !File.Exists(fontFilePath))
            {
                return;
            }

            // Falls back to a sample size of 16 when the config entry itself is null.
            var fontSampleSize = ConfigManager.FontSampleSize?.Value ?? 16;
            // OS-dependent ttf / otf file
            var font = new Font(fontFilePath);

            // The font is loaded at the configured sample size with the InterSDF glyph render
            // mode.
            gui.TextDrawer.LoadFont(font, fontSampleSize, ImGlyphRenderMode.InterSDF);
        }

        public static void UnloadFont(ImGui gui)
        {
            gui.LoadDefaultFont();
        }
    }
}
