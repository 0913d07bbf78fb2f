/*
 * Generic searchable IMGUI table over a list of entries; derived types override the cell text and
 * colour, the tooltips and the selection callback. Filtering keeps the source indexes of rows
 * where any cell contains the trimmed, lower-cased search text, and DrawTable draws only those
 * rows. Draw renders the counts, the search bar and the table each frame. Clicking a cell records
 * the selection and raises OnCellSelected when the coordinates are valid. Because the selection is
 * a source index, SetSource remaps it by entry equality whenever the list is replaced.
 */
using System.Collections.Generic;
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class EntriesTable<TEntry>
    {
        public string SearchStringPlaceholder;
        /// <summary>
        /// Bound to the text field; LastSearchString holds the trimmed, lower-cased copy that
        /// filtering actually uses.
        /// </summary>
        public string SearchString;
        public string LastSearchString;
        /// <summary>
        /// True only when the last filter was not blank; DrawInfo then adds the match count.
        /// </summary>
        public bool IsFiltered;
        public int ColumnCount;
        /// <summary>
        /// Index into Source, not into FilteredIndexes; -1 means nothing is selected.
        /// </summary>
        public int SelectedIndex;
        public int SelectedColumn;

        public List<TEntry> Source;
        /// <summary>
        /// Source indexes of the matching rows in source order, rebuilt by UpdateFilteredIndexes.
        /// </summary>
        public List<int> FilteredIndexes;

        public EntriesTable(
            List<TEntry> source,
            int columnCount,
            string searchStringPlaceholder = "Search"
        )
        {
            Source = source;
            ColumnCount = columnCount;
            SearchStringPlaceholder = searchStringPlaceholder;

            // Initialize is virtual and runs inside this base constructor, so an override executes
            // before the derived constructor body has set its fields.
            Initialize();
        }

        public virtual void Initialize()
        {
            SearchString = "";
            LastSearchString = "";
            SelectedIndex = -1;
            SelectedColumn = -1;

            UpdateFilteredIndexes();
        }

        public virtual void SetSource(List<TEntry> source)
        {
            // The selected entry stays selected if an equal entry exists in the new list;
            // otherwise the selection is cleared. SelectedColumn is kept as it is.
            int newIndex = -1;

            if (source != null
                && source.Count > 0
                && TryGetEntry(SelectedIndex, out var selectedEntry))
            {
                // FindIndex returns the first equal entry, so duplicates all map to the earliest
                // one.
                newIndex = source.FindIndex(e => object.Equals(e, selectedEntry));
            }

            SelectedIndex = newIndex;
            Source = source;

            UpdateFilteredIndexes();
        }

        public virtual void UpdateFilteredIndexes()
        {
            // A null or empty source also clears IsFiltered, so DrawInfo shows no match count.
            if (Source == null || Source.Count == 0)
            {
                FilteredIndexes = new List<int>();
                IsFiltered = false;
                return;
            }

            bool isEmptyFilter = string.IsNullOrWhiteSpace(LastSearchString);
            var newFilteredIndexes = new List<int>();

            // A row matches when any of its columns matches. GetCellColoredText is virtual, so
            // filtering searches the derived cell text, and null text counts as empty.
            for (int i = 0; i < Source.Count; i++)
            {
                for (int j = 0; j < ColumnCount; j++)
                {
                    if (isEmptyFilter)
                    {
                        // With a blank filter, each row is added once and the break skips the text
                        // lookups.
                        newFilteredIndexes.Add(i);
                        break;
                    }

                    (string text, _) = GetCellColoredText(i, j);
                    text ??= "";
                    if (text.ToLower().Contains(LastSearchString))
                    {
                        newFilteredIndexes.Add(i);
                        break;
                    }
                }
            }

            FilteredIndexes = newFilteredIndexes;
            IsFiltered = !isEmptyFilter;
        }

        public virtual bool TryGetEntry(int index, out TEntry entry)
        {
            // The bounds check makes -1, the unselected value, return false.
            if (Source == null || index < 0 || index >= Source.Count)
            {
                entry = default;
                return false;
            }

            entry = Source[index];
            return true;
        }

        public virtual void Draw(ImGui gui)
        {
            DrawInfo(gui);
            DrawSearchBar(gui);
            DrawTable(gui);
        }

        public virtual void DrawInfo(ImGui gui)
        {
            int entryCount = Source?.Count ?? 0;
            string text = $"Entry count: {entryCount}";

            if (IsFiltered)
            {
                int matchCount = FilteredIndexes?.Count ?? 0;
                text += $", Match count: {matchCount}";
            }

            ImText.Text(gui, text);

            ImText.Text(gui, $"Selected cell: ({SelectedIndex}, {SelectedColumn})");
        }

        public virtual void DrawSearchBar(ImGui gui)
        {
            // The filter is rebuilt only when the edit reports a change, not every frame.
            if (TextEditWithIMESupport.IMETextEdit(gui, ref SearchString, SearchStringPlaceholder)
                && SearchString != null)
            {
                LastSearchString = SearchString.Trim().ToLower();
                UpdateFilteredIndexes();
            }
        }

        public virtual void DrawTable(ImGui gui)
        {
            // This covers both an empty source and a search that matched nothing.
            if (FilteredIndexes == null || FilteredIndexes.Count == 0)
            {
                DrawNoEntriesInfo(gui);
                return;
            }

            ImTable.BeginTable(gui, ColumnCount, new ImSize(), ImTableFlag.RowBackground);

            var textSettings = ImText.GetTextSettings(gui, wrap: true);
            // The index i refers to Source, so cells, tooltips and the selection use source
            // indexes even while a filter is active.
            foreach (int i in FilteredIndexes)
            {
                ImTable.TableNextRow(gui);

                for (int j = 0; j < ColumnCount; j++)
                {
                    ImTable.TableNextColumn(gui);

                    DrawCell(gui, i, j, textSettings);
                }
            }

            ImTable.EndTable(gui);
        }

        public virtual void DrawNoEntriesInfo(ImGui gui)
        {
            ImText.Text(gui, "No entries found.");
        }

        public virtual void DrawCell(ImGui gui, int index, int column, ImTextSettings textSettings)
        {
            var (text, color) = GetCellColoredText(index, column);
            if (ColoredClickableText.ClickableText(gui, text, textSettings, color))
            {
                SelectCell(index, column);
            }

            // Tooltip texts are built only while the cell is hovered, so derived lookups run only
            // then.
            if (ColoredTextsTooltip.ShouldShowTooltipAtLastControl(gui, ImTooltipShow.HoverByDefault))
            {
                var tooltipTexts = GetCellColoredTooltipTexts(index, column);
                if (tooltipTexts != null && tooltipTexts.Count > 0)
                {
                    ColoredTextsTooltip.Tooltip(gui, tooltipTexts);
                }
            }
        }

        public virtual void SelectCell(int index, int column)
        {
            // The selection is stored even when out of range, but the callback fires only for
            // valid coordinates.
            SelectedIndex = index;
            SelectedColumn = column;

            if (Source != null
                && SelectedIndex >= 0
                && SelectedIndex < Source.Count
                && SelectedColumn >= 0
                && SelectedColumn < ColumnCount)
            {
                OnCellSelected(SelectedIndex, SelectedColumn);
            }
        }

        public virtual void OnCellSelected(int index, int column)
        { }

        /// <summary>
        /// Placeholder text that derived tables replace; it is also what the base filter searches.
        /// </summary>
        public virtual (string text, Color32 color) GetCellColoredText(int index, int column)
        {
            string text = $"Idx: {index}, Col: {column}";
            return (text, ColorPalette.White);
        }

        public virtual List<(string text, Color32 color)> GetCellColoredTooltipTexts(int index, int column)
        {
            string text = $"Idx: {index}, Col: {column}";
            return new List<(string text, Color32 color)>()
            {
                (text, ColorPalette.White),
            };
        }
    }
}
