/*
 * Draws a single row of tab buttons and writes the pressed tab's index back to the caller. Draw
 * places the buttons left to right inside a horizontal layout. Each width comes either from the
 * tab's text or from a fixed request capped by the row width. The active tab is drawn as colored
 * text over an invisible button, and the others are normal buttons. Draw returns true only in a
 * frame where a tab was pressed.
 */
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public static class CustomTabBar
    {
        /// <summary>
        /// Static and shared by every tab bar drawn through this class.
        /// </summary>
        public static Color32 ActiveTabNameColor = ColorPalette.White;

        // When buttonWidth is negative, calculate the width of each tab automatically.
        public static bool Draw(
            ImGui gui,
            List<string> tabNames,
            ref int activeTabIndex,
            float buttonWidth = -1)
        {
            // A null or empty list returns false without opening the row layout or touching
            // activeTabIndex.
            if (tabNames == null || tabNames.Count == 0) return false;

            bool changed = false;

            var tabCount = tabNames.Count;
            var rowWidth = ImLayoutUtility.GetLayoutWidth(gui);
            var rowHeight = ImLayoutUtility.GetRowHeight(gui);

            var buttonTextSettings = ImButton.CreateTextSettings(gui, ref gui.Style.Button);

            ImLayoutUtility.BeginHorizontal(gui, 0, 0); // Start a row layout
            for (var i = 0; i < tabCount; i++)
            {
                var tabName = tabNames[i];

                // A negative buttonWidth sizes each tab to its text plus one indent on both sides.
                // Otherwise the request is capped by an equal share of the row: rowWidth 300 with
                // 4 tabs and buttonWidth 100 gives min(100, 75) = 75.
                var width = buttonWidth < 0 ? GetDefaultTabButtonWidth(gui, tabName, buttonTextSettings) : GetFixedTabButtonWidth(rowWidth, tabCount, buttonWidth);
                var buttonRect = ImLayoutUtility.AddLayoutRect(gui, width, rowHeight);

                // If activeTabIndex is outside the list, no tab is drawn as active.
                var isActiveTab = i == activeTabIndex;
                var pressed = isActiveTab ? ActiveTabButton(gui, tabName, buttonTextSettings, ActiveTabNameColor, buttonRect) : InactiveTabButton(gui, tabName, buttonRect);

                if (pressed)
                {
                    // Pressing the already active tab also sets changed, even though the index
                    // stays the same.
                    activeTabIndex = i;
                    changed = true;
                }
            }
            ImLayoutUtility.EndHorizontal(gui); // End the row layout

            return changed;
        }

        public static bool ActiveTabButton(
            ImGui gui,
            string tabName,
            ImTextSettings textSettings,
            Color32 tabNameColor,
            ImRect buttonRect)
        {
            ImText.Text(gui, tabName.AsSpan(), ref textSettings, tabNameColor, buttonRect);
            return ImButton.InvisibleButton(gui, buttonRect);
        }

        public static bool InactiveTabButton(ImGui gui, string tabName, ImRect buttonRect)
        {
            return ImButton.Button(gui, tabName.AsSpan(), buttonRect);
        }

        public static float GetDefaultTabButtonWidth(ImGui gui, string tabName, ImTextSettings textSettings)
        {
            var tabTextSize = ImText.MeasureTextSize(gui, tabName.AsSpan(), ref textSettings, default);
            return tabTextSize.x + gui.Style.Layout.Indent * 2;
        }

        public static float GetFixedTabButtonWidth(float rowWidth, int tabCount, float buttonWidth)
        {
            // A zero tab count returns 0 instead of dividing by zero.
            return tabCount > 0 ? Math.Min(buttonWidth, rowWidth / tabCount) : 0;
        }
    }
}
