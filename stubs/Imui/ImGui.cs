// Stand-in for Imui, the immediate-mode UI library that draws the window: it draws nothing. During a frame it
// records one line per control drawn, numbering the controls a user can press, and hands the frame over as
// text; for the next frame the host names a control, by its number or label, to click, hover or type into.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Imui.Controls;
using Imui.Rendering;

namespace Imui.Core
{
    public class ImGui
    {
        public ImStyleSheet Style = new();
        public ImInput Input = new();
        public ImCanvas Canvas;
        public ImLayout Layout = new();
        public ImTextDrawer TextDrawer = new();
        public uint LastControl;

        internal int Depth;
        internal readonly Dictionary<string, bool> OpenDropdowns = new();
        internal string CurrentDropdown;

        private readonly List<string> lines = new();
        private readonly List<string> popupLines = new();
        private List<string> row;
        private string rowSeparator;
        private bool inPopup;
        private uint controlCount;
        private uint hoveredControl, activeControl;

        public ImGui() => Canvas = new(this);

        public bool IsControlHovered(uint control) => control != 0 && control == hoveredControl;

        public bool IsControlActive(uint control) => control != 0 && control == activeControl;

        public void LoadDefaultFont() => TextDrawer.Font = null;

        public void BeginFrame()
        {
            lines.Clear();
            popupLines.Clear();
            row = null;
            Depth = 0;
            controlCount = 0;
        }

        /// <summary>The frame's lines, tooltips last; the input given for this frame is used up.</summary>
        public string EndFrame()
        {
            EndRow();
            Input.Action = Input.Target = Input.Text = null;
            hoveredControl = activeControl = 0;
            return string.Join("\n", lines.Concat(popupLines));
        }

        internal void Record(string text)
        {
            if (inPopup) popupLines.Add("tooltip: " + text);
            else if (row != null) row.Add(text);
            else lines.Add(new string(' ', Depth * 2) + text);
        }

        /// <summary>Numbers the last line recorded as a control that a user can press, labelled by its text.</summary>
        internal bool PressLastRecorded()
        {
            var list = row ?? lines;
            if (list.Count == 0) list.Add("");
            var label = list[^1].Trim();
            var action = Control(label);
            list[^1] = list[^1][..(list[^1].Length - label.Length)] + $"[{LastControl}] {label}";
            return action == "click";
        }

        /// <summary>Registers a control; gives the action ("click", "hover", "type") that this frame's input does on it.</summary>
        internal string Control(string label)
        {
            LastControl = ++controlCount;
            if (Input.Target == null || (Input.Target != LastControl.ToString() && Input.Target != label)) return null;

            var action = Input.Action;
            Input.Target = null;
            if (action == "hover") hoveredControl = LastControl;
            else activeControl = LastControl;
            return action;
        }

        /// <summary>Joins what is recorded until EndRow into one line.</summary>
        internal void BeginRow(string separator)
        {
            EndRow();
            row = new();
            rowSeparator = separator;
        }

        internal void EndRow()
        {
            if (row != null && row.Count > 0) lines.Add(new string(' ', Depth * 2) + string.Join(rowSeparator, row));
            row = null;
        }

        /// <summary>Ends the row, to be taken up again with its separator after a nested block.</summary>
        internal string SuspendRow()
        {
            var separator = row == null ? null : rowSeparator;
            EndRow();
            return separator;
        }

        internal void ResumeRow(string separator)
        {
            if (separator != null) BeginRow(separator);
        }

        internal void SetPopup(bool open) => inPopup = open;
    }

    /// <summary>The input for the next frame, set by the host: Action "click", "hover" or "type" on the control
    /// whose number or label is Target, with the Text typed.</summary>
    public class ImInput
    {
        public string Action, Target, Text;
        public Vector2 MousePosition;
    }

    public class ImCanvas
    {
        private readonly ImGui gui;

        public float ScreenScale = 1f;

        public ImCanvas(ImGui gui) => this.gui = gui;

        public void Text(System.ReadOnlySpan<char> text, Color32 color, ImRect rect, ref ImTextSettings settings, ref ImRect textRect)
        {
            var size = Controls.ImText.MeasureTextSize(gui, text, ref settings);
            textRect = new ImRect(rect.X, rect.Y, System.Math.Min(size.x, rect.W), size.y);
            gui.Record(text.ToString());
        }
    }

    /// <summary>Fixed, simple layout figures.</summary>
    public class ImLayout
    {
        public Vector2 GetAvailableSize() => new(800f, 600f);

        public ImRect GetRect(Vector2 size) => new(0f, 0f, size.x, size.y);

        public void AddRect(ImRect rect) { }
    }

    public class ImTextDrawer
    {
        public Font Font;
        public int SampleSize;

        public void LoadFont(Font font, int sampleSize, ImGlyphRenderMode renderMode) => (Font, SampleSize) = (font, sampleSize);
    }

    public class ImStyleSheet
    {
        public ImLayoutStyle Layout = new() { TextSize = 16f, Spacing = 4f, Indent = 8f };
        public ImTooltipStyle Tooltip = new() { OffsetPixels = new(8f, -8f), Padding = new() { Horizontal = 8f, Vertical = 8f } };
        public ImButtonStyle Button;
    }

    public struct ImLayoutStyle
    {
        public float TextSize, Spacing, Indent;
    }

    public struct ImTooltipStyle
    {
        public ImBoxStyle Box;
        public Vector2 OffsetPixels;
        public ImPadding Padding;
        public bool AboveCursor;
    }

    public struct ImPadding
    {
        public float Horizontal, Vertical;
    }

    public struct ImButtonStyle { }

    public struct ImBoxStyle { }
}

namespace Imui.Rendering
{
    public enum ImTextOverflow { Overflow, Ellipsis }

    public enum ImGlyphRenderMode { InterSDF }

    public struct ImTextSettings
    {
        public float Size, AlignX, AlignY;
        public bool Wrap;
        public ImTextOverflow Overflow;

        public ImTextSettings(float size, float alignX, float alignY, bool wrap, ImTextOverflow overflow) =>
            (Size, AlignX, AlignY, Wrap, Overflow) = (size, alignX, alignY, wrap, overflow);
    }
}
