using System;
using System.Collections.Generic;
using Imui.Controls;
using Imui.Core;
using UnityEngine;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    /// <summary>
    /// Lines of one group path in two columns: 0 is the original text, 1 the translated text. Subclasses
    /// preview the selected line in the game from OnCellSelected.
    /// </summary>
    public class TranslationPreviewTable : EntriesTable<Translation>
    {
        public string NoEntriesPlaceholder;

        public TranslationPreviewTable(
            List<Translation> source,
            string searchStringPlaceholder,
            string noEntriesPlaceholder
        ) : base(source, 2, searchStringPlaceholder)
        {
            NoEntriesPlaceholder = noEntriesPlaceholder;
        }

        public override void DrawNoEntriesInfo(ImGui gui)
        {
            ImText.Text(gui, NoEntriesPlaceholder);
        }

        public override (string text, Color32 color) GetCellColoredText(int index, int column)
        {
            TryGetEntry(index, out var entry);
            string text = column switch
            {
                0 => entry?.OriginalText,
                1 => entry?.TranslatedText,
                _ => null
            };
            return (text ?? "", ColorPalette.White);
        }

        public override List<(string text, Color32 color)> GetCellColoredTooltipTexts(int index, int column)
        {
            if (!TryGetEntry(index, out var entry) || entry?.Key == null)
            {
                return null;
            }

            return new List<(string text, Color32 color)>()
            {
                (entry.Key, ColorPalette.CornflowerBlue),
            };
        }

        public void SelectAboveCell() => SelectShownRow(-1);

        public void SelectBelowCell() => SelectShownRow(1);

        /// <summary>
        /// Moves the selection by step among the rows shown, staying within them. With no row of them
        /// selected, below starts at the first row and above at the last.
        /// </summary>
        public void SelectShownRow(int step)
        {
            if (FilteredIndexes == null || FilteredIndexes.Count == 0) return;

            int position = FilteredIndexes.IndexOf(SelectedIndex);
            position = position < 0
                ? (step > 0 ? 0 : FilteredIndexes.Count - 1)
                : Math.Clamp(position + step, 0, FilteredIndexes.Count - 1);

            SelectCell(FilteredIndexes[position], Math.Max(SelectedColumn, 0));
        }

        /// <summary>
        /// Switches the selected row between the original and the translated column.
        /// </summary>
        public void ToggleTranslation()
        {
            SelectCell(SelectedIndex, SelectedColumn == 1 ? 0 : 1);
        }
    }
}
