/*
 * Draws a string in a chosen color and makes the area it covers clickable, returning true when
 * that area is pressed. The three overloads chain together. The first fetches the current text
 * settings. The second reserves a rect from the remaining layout space. The third draws the text,
 * narrows the hit area to the drawn text's bounds, registers that area with the layout and puts an
 * invisible button over it.
 */
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using System;
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public static class ColoredClickableText
    {
        public static bool ClickableText(
            this ImGui gui,
            string text,
            Color32 color,
            bool clipClickableAreaWidth = true,
            bool clipClickableAreaHeight = true)
        {
            var textSettings = ImText.GetTextSettings(gui);
            return ClickableText(gui, text, textSettings, color, clipClickableAreaWidth, clipClickableAreaHeight);
        }

        public static bool ClickableText(
            this ImGui gui,
            string text,
            ImTextSettings textSettings,
            Color32 color,
            bool clipClickableAreaWidth = true,
            bool clipClickableAreaHeight = true)
        {
            // Clamps the available size to at least 1 by 1 before reserving it, so the text rect
            // is never requested with a zero or negative size.
            var maxSize = ImRectUtility.Max(gui.Layout.GetAvailableSize(), 1f, 1f);
            var textRect = gui.Layout.GetRect(maxSize);

            return ClickableText(
                gui,
                text,
                textSettings,
                color,
                textRect,
                clipClickableAreaWidth,
                clipClickableAreaHeight);
        }

        public static bool ClickableText(
            this ImGui gui,
            string text,
            ImTextSettings textSettings,
            Color32 color,
            ImRect textRect,
            bool clipClickableAreaWidth = true,
            bool clipClickableAreaHeight = true)
        {
            ImRect clippedTextRect = default;
            // Canvas.Text fills clippedTextRect with the bounds the text actually occupies, and
            // the steps below use it to size the hit area.
            gui.Canvas.Text(text.AsSpan(), color, textRect, ref textSettings, ref clippedTextRect);

            var clickableRect = new ImRect(textRect);
            // Each flag replaces one axis of the full rect with the drawn text's extent. With both
            // false, the whole textRect stays clickable, so a short label in a wide row reacts to
            // clicks across the entire row.
            if (clipClickableAreaWidth)
            {
                clickableRect.X = clippedTextRect.X;
                clickableRect.W = clippedTextRect.W;
            }
            if (clipClickableAreaHeight)
            {
                clickableRect.Y = clippedTextRect.Y;
                clickableRect.H = clippedTextRect.H;
            }

            // The same rect is both added to the layout and used for the button, so the clickable
            // region matches the space registered.
            gui.Layout.AddRect(clickableRect);

            return ImButton.InvisibleButton(gui, clickableRect);
        }
    }
}
