// Stand-in for Imui's controls (see ImGui.cs): each records its line in the frame and answers the input that
// the host gave for it.
using System;
using System.Globalization;
using Imui.Core;
using Imui.Rendering;
using UnityEngine;

namespace Imui.Controls
{
    public struct ImRect
    {
        public float X, Y, W, H;

        public ImRect(float x, float y, float w, float h) => (X, Y, W, H) = (x, y, w, h);

        public ImRect(ImRect rect) : this(rect.X, rect.Y, rect.W, rect.H) { }
    }

    public struct ImSize
    {
        public float Width, Height;

        public ImSize(float width, float height) => (Width, Height) = (width, height);
    }

    public static class ImRectUtility
    {
        public static Vector2 Max(Vector2 size, float x, float y) => new(Math.Max(size.x, x), Math.Max(size.y, y));
    }

    [Flags]
    public enum ImTooltipShow { IF_HOVERED = 1, IF_ACTIVE = 2, HoverByDefault = IF_HOVERED }

    public enum ImTableFlag { RowBackground = 1 }

    public static class ImText
    {
        public static void Text(ImGui gui, ReadOnlySpan<char> text, bool isMarkup = true) => gui.Record(text.ToString());

        public static void Text(ImGui gui, ReadOnlySpan<char> text, ImRect rect, bool isMarkup = true, ImTextOverflow overflow = ImTextOverflow.Overflow) =>
            gui.Record(text.ToString());

        public static void Text(ImGui gui, ReadOnlySpan<char> text, ref ImTextSettings settings, Color32 color, ImRect rect) =>
            gui.Record(text.ToString());

        public static ImTextSettings GetTextSettings(ImGui gui, bool wrap = false) =>
            new(gui.Style.Layout.TextSize, 0f, 0f, wrap, ImTextOverflow.Overflow);

        /// <summary>Every character is half as wide as the text size is high.</summary>
        public static Vector2 MeasureTextSize(ImGui gui, ReadOnlySpan<char> text, ref ImTextSettings settings, Vector2 size = default) =>
            new(text.Length * settings.Size * 0.5f, settings.Size);
    }

    public static class ImButton
    {
        public static bool Button(ImGui gui, ReadOnlySpan<char> label) => Button(gui, label, default);

        public static bool Button(ImGui gui, ReadOnlySpan<char> label, ImRect rect)
        {
            var action = gui.Control(label.ToString());
            gui.Record($"[{gui.LastControl}] <{label}>");
            return action == "click";
        }

        /// <summary>Presses the text recorded just before it.</summary>
        public static bool InvisibleButton(ImGui gui, ImRect rect) => gui.PressLastRecorded();

        public static ImTextSettings CreateTextSettings(ImGui gui, ref ImButtonStyle style) => ImText.GetTextSettings(gui);
    }

    public static class ImCheckbox
    {
        public static bool Checkbox(ImGui gui, ref bool value, ReadOnlySpan<char> label)
        {
            var pressed = gui.Control(label.ToString()) == "click";
            if (pressed) value = !value;
            gui.Record($"[{gui.LastControl}] [{(value ? "x" : " ")}] {label}");
            return pressed;
        }
    }

    public static class ImTextEdit
    {
        /// <summary>A text field labelled by its hint, which it shows while empty; true in the frame text is typed.</summary>
        public static bool TextEdit(ImGui gui, ref string text, string hint)
        {
            var typed = gui.Control(hint) == "type";
            if (typed) text = gui.Input.Text ?? "";
            gui.Record($"[{gui.LastControl}] [{(string.IsNullOrEmpty(text) ? $"({hint})" : text)}]");
            return typed;
        }
    }

    public static class ImSlider
    {
        /// <summary>Takes a typed number, kept within min and max; true in the frame it changes.</summary>
        public static bool Slider(ImGui gui, ref float value, float min, float max)
        {
            var old = value;
            if (gui.Control("slider") == "type" && float.TryParse(gui.Input.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out var typed))
                value = Math.Clamp(typed, min, max);
            gui.Record(FormattableString.Invariant($"[{gui.LastControl}] slider {value} ({min}..{max})"));
            return value != old;
        }
    }

    public static class ImWindow
    {
        public static bool BeginWindow(ImGui gui, string title, ref bool open, ImSize size)
        {
            if (!open) return false;
            if (gui.Control("x") == "click") open = false;
            if (!open) return false;

            gui.Record($"=== {title} ===  [{gui.LastControl}] <x>");
            gui.Depth++;
            return true;
        }

        public static void EndWindow(ImGui gui)
        {
            gui.EndRow();
            gui.Depth--;
        }
    }

    public static class ImLayoutUtility
    {
        /// <summary>
        /// Nothing is added to the layout in this stub, whereas Imui's AddSpacing moves the layout
        /// on by the spacing.
        /// </summary>
        public static void AddSpacing(ImGui gui, float spacing = 0f) { }

        public static void BeginHorizontal(ImGui gui, float width, float height) => gui.BeginRow("  ");

        public static void EndHorizontal(ImGui gui) => gui.EndRow();

        public static float GetRowHeight(ImGui gui) => gui.Style.Layout.TextSize * 1.5f;

        public static float GetLayoutWidth(ImGui gui) => gui.Layout.GetAvailableSize().x;

        /// <summary>
        /// The rectangle always sits at the origin in this stub, while Imui places it at the
        /// layout's next free position.
        /// </summary>
        public static ImRect AddLayoutRect(ImGui gui, float width, float height) => new(0f, 0f, width, height);
    }

    public static class ImSeparator
    {
        public static void Separator(ImGui gui, ReadOnlySpan<char> label) => gui.Record($"--- {label} ---");
    }

    /// <summary>Each row of a table is one line, its cells joined by " | ".</summary>
    public static class ImTable
    {
        public static void BeginTable(ImGui gui, int columns, ImSize size, ImTableFlag flags) => gui.EndRow();

        public static void TableNextRow(ImGui gui) => gui.BeginRow(" | ");

        public static void TableNextColumn(ImGui gui) { }

        public static void EndTable(ImGui gui) => gui.EndRow();
    }

    /// <summary>An open dropdown lists its content indented under it; it stays open until clicked again or closed.</summary>
    public static class ImDropdown
    {
        private static string separator;

        public static bool BeginDropdown(ImGui gui, string text)
        {
            gui.OpenDropdowns.TryGetValue(text, out var open);
            if (gui.Control(text) == "click") gui.OpenDropdowns[text] = open = !open;
            gui.Record($"[{gui.LastControl}] {(open ? "^" : "v")} {text}");
            if (!open) return false;

            gui.CurrentDropdown = text;
            separator = gui.SuspendRow();
            gui.Depth++;
            return true;
        }

        public static void EndDropdown(ImGui gui)
        {
            gui.EndRow();
            gui.Depth--;
            gui.ResumeRow(separator);
        }

        public static void CloseDropdown(ImGui gui) => gui.OpenDropdowns[gui.CurrentDropdown] = false;
    }

    /// <summary>Open as the caller says, and toggled by a click in this frame.</summary>
    public static class ImFoldout
    {
        public static bool BeginFoldout(ImGui gui, string text, bool openByDefault)
        {
            var open = openByDefault ^ gui.Control(text) == "click";
            gui.Record($"[{gui.LastControl}] {(open ? "-" : "+")} {text}");
            if (open) gui.Depth++;
            return open;
        }

        public static void EndFoldout(ImGui gui) => gui.Depth--;
    }

    public static class ImMenu
    {
        public static bool Menu(ImGui gui, string label, bool isSelected)
        {
            var action = gui.Control(label);
            gui.Record($"[{gui.LastControl}] {(isSelected ? "* " : "")}{label}");
            return action == "click";
        }
    }

    /// <summary>What is drawn inside a popup goes to the end of the frame as tooltip lines.</summary>
    public static class ImPopup
    {
        public static void BeginPopup(ImGui gui) => gui.SetPopup(true);

        public static void EndPopup(ImGui gui) => gui.SetPopup(false);
    }

    public static class ImDrawingUtility
    {
        /// <summary>
        /// Nothing is drawn in this stub, whereas Imui's Box draws the rectangle in the given
        /// style.
        /// </summary>
        public static void Box(ImGui gui, ImRect rect, ref ImBoxStyle style) { }
    }
}
