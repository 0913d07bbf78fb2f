/*
 * Shows a tooltip near the mouse made of several lines, each in its own color. The At methods
 * check whether a control is hovered or active through ShouldShowTooltip and only then call
 * Tooltip. Tooltip measures the lines with GetTooltipBoxRect, opens a popup, paints the style's
 * tooltip box and draws each line into the rect computed for it. The box is the widest line plus
 * horizontal padding, by the summed line heights plus vertical padding. CalculateTooltipTextRects
 * stacks the lines from the box's high-y edge toward lower y.
 */
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public static class ColoredTextsTooltip
    {
        public static void TooltipAtLastControl(this ImGui gui, List<(string, Color32)> coloredTexts, ImTooltipShow show = ImTooltipShow.IF_HOVERED)
        {
            if (!gui.ShouldShowTooltipAtLastControl(show)) return;

            gui.Tooltip(coloredTexts);
        }

        public static void TooltipAtControl(this ImGui gui, uint control, List<(string, Color32)> coloredTexts, ImTooltipShow show = ImTooltipShow.IF_HOVERED)
        {
            if (!gui.ShouldShowTooltip(control, show)) return;

            gui.Tooltip(coloredTexts);
        }

        public static void Tooltip(this ImGui gui, List<(string, Color32)> coloredTexts)
        {
            // A null or empty list returns before any popup is opened, so nothing is drawn.
            if (coloredTexts == null || coloredTexts.Count == 0) return;

            // Gets sizes
            var textSettings = new ImTextSettings(gui.Style.Layout.TextSize, 0, 0, false, ImTextOverflow.Overflow);

            // Only the strings are measured. The returned textRects are in the same order as
            // coloredTexts, so index i pairs each color with its rect in the loop below.
            var boxRect = GetTooltipBoxRect(gui, coloredTexts.Select(t => t.Item1).ToList(), textSettings, out var textRects);

            // The box is drawn before the texts inside the popup, so the lines are painted on top
            // of it.
            ImPopup.BeginPopup(gui);

            // Draw

            // Box (tooltip)
            ImDrawingUtility.Box(gui, boxRect, ref gui.Style.Tooltip.Box);

            // Texts
            for (int i = 0; i < coloredTexts.Count; i++)
            {
                var text = coloredTexts[i].Item1;
                var textColor = coloredTexts[i].Item2;
                var textRect = textRects[i];
                ImText.Text(gui, text.AsSpan(), ref textSettings, textColor, textRect);
            }

            ImPopup.EndPopup(gui);
        }

        public static bool ShouldShowTooltipAtLastControl(this ImGui gui, ImTooltipShow show = ImTooltipShow.IF_HOVERED)
        {
            return ShouldShowTooltip(gui, gui.LastControl, show);
        }

        public static bool ShouldShowTooltip(this ImGui gui, uint control, ImTooltipShow show = ImTooltipShow.IF_HOVERED)
        {
            // show is a flag set and either matching condition is enough. For example, IF_HOVERED
            // combined with IF_ACTIVE shows the tooltip while the control is hovered or while it
            // is active.
            return ((show & ImTooltipShow.IF_HOVERED) != 0 && gui.IsControlHovered(control)) ||
                   ((show & ImTooltipShow.IF_ACTIVE) != 0 && gui.IsControlActive(control));
        }

        // GUI space ("GUI Space" means the position and size is scaled already, 
        // see ImGui.Canvas.ScaleToScreen() for converting to screen space.)
        public static ImRect GetTooltipBoxRect(ImGui gui, List<string> texts, ImTextSettings textSettings, out List<ImRect> textRects)
        {
            var hasTexts = texts != null && texts.Count > 0;

            // ("Draw position" means the cursor position if you want to draw something at given position.)

            // Check ScreenScale of ImCanvas for explanation of "GUI Space" and "Screen Space"s.
            var drawPosition = gui.Input.MousePosition + gui.Style.Tooltip.OffsetPixels / gui.Canvas.ScreenScale;
            // The padding values are totals for both sides. The first text is offset by half of
            // each, so the padding is split evenly around the lines.
            var paddingHorizontal = gui.Style.Tooltip.Padding.Horizontal;
            var paddingVertical = gui.Style.Tooltip.Padding.Vertical;

            var sizeWidth = paddingHorizontal;
            var sizeHeight = paddingVertical;

            List<Vector2> textRectSizes = new List<Vector2>();

            if (hasTexts)
            {
                textRectSizes = texts.Select(t => ImText.MeasureTextSize(gui, t.AsSpan(), ref textSettings, default)).ToList();
                // For example, lines measuring 80x20 and 120x20 with horizontal padding 10 and
                // vertical padding 8 give a box 130 wide and 48 high.
                sizeWidth += textRectSizes.Max(v => v.x);
                sizeHeight += textRectSizes.Sum(v => v.y);
            }

            var boxX = drawPosition.x;
            // With AboveCursor set, the box starts at the draw position's y and extends by
            // sizeHeight toward higher y. Otherwise it ends at the draw position.
            var boxY = gui.Style.Tooltip.AboveCursor ? drawPosition.y : drawPosition.y - sizeHeight;

            textRects = new List<ImRect>();
            if (hasTexts)
            {
                var firstTextX = boxX + paddingHorizontal / 2;
                // Starts at the box's high-y edge minus half the vertical padding. With boxY 100,
                // sizeHeight 48 and vertical padding 8, the start is 144, and the two 20-high
                // lines get y 124 and 104.
                var firstTextYStartPos = boxY + sizeHeight - paddingVertical / 2;

                textRects = CalculateTooltipTextRects(firstTextX, firstTextYStartPos, textRectSizes);
            }

            return new ImRect(boxX, boxY, sizeWidth, sizeHeight);
        }

        public static List<ImRect> CalculateTooltipTextRects(float textX, float textY, List<Vector2> textRectSizes)
        {
            var textRects = new List<ImRect>();
            if (textRectSizes != null && textRectSizes.Count > 0)
            {
                for (var i = 0; i < textRectSizes.Count; i++)
                {
                    var textSize = textRectSizes[i];

                    // Subtracting the height before building the rect makes each rect's y its low
                    // edge, and the next line starts right where this one ends.
                    textY -= textSize.y;

                    var textRect = new ImRect(textX, textY, textSize.x, textSize.y);
                    textRects.Add(textRect);
                }
            }
            return textRects;
        }
    }
}
