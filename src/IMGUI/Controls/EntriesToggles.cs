/*
 * Keeps a checked flag for each item of a list and draws controls that edit those flags. Entries
 * maps every non-null source item to its flag. DrawHeader offers deselect-all, select-all and an
 * action button that passes each checked entry to EntryAction. DrawToggle flips a single entry.
 * Members that touch Entries check it for null, returning null from GetSelectedEntries and leaving
 * it null or doing nothing elsewhere.
 */
using Imui.Controls;
using Imui.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class EntriesToggles<TEntry>
    {
        public string TitleLabel;
        public string DeselectAllLabel;
        public string SelectAllLabel;
        public string EntryActionLabel;
        public float TitleLabelWidthScale;

        public Dictionary<TEntry, bool> Entries;

        public Func<TEntry, string> EntryLabelGetter;
        public Action<TEntry> EntryAction;

        public EntriesToggles(
            List<TEntry> source = null,
            Func<TEntry, string> entryLabelGetter = null,
            Action<TEntry> entryAction = null,
            string titleLabel = "Select entries",
            string deselectAllLabel = "Deselect All",
            string selectAllLabel = "Select All",
            string entryActionLabel = "Apply")
        {
            TitleLabel = titleLabel;
            DeselectAllLabel = deselectAllLabel;
            SelectAllLabel = selectAllLabel;
            EntryActionLabel = entryActionLabel;
            TitleLabelWidthScale = 0.4f;

            EntryLabelGetter = entryLabelGetter;
            EntryAction = entryAction;

            SetSource(source);
        }

        public void SetSource(List<TEntry> source)
        {
            // IsEntrySelected reads the old map before Entries is reassigned, so items that were
            // already checked stay checked and new items start unchecked. A null source sets
            // Entries to null, and duplicate items in source make ToDictionary throw.
            Entries = source?.Where(e => e != null)?.ToDictionary(e => e, e => IsEntrySelected(e));
        }

        public List<TEntry> GetSelectedEntries()
        {
            // Returns null rather than an empty list when Entries is null.
            return Entries?.Where(e => e.Value)?.Select(e => e.Key)?.ToList();
        }

        public void DrawHeader(ImGui gui)
        {
            ImLayoutUtility.AddSpacing(gui); // Padding on the top

            ImLayoutUtility.BeginHorizontal(gui, 0, 0);

            var rowWidth = ImLayoutUtility.GetLayoutWidth(gui);
            var rowHeight = ImLayoutUtility.GetRowHeight(gui);

            // Example: rowWidth 500 with scale 0.4 gives a 200-wide title.
            var titleLabelWidth = rowWidth * TitleLabelWidthScale;
            var titleLabelRect = ImLayoutUtility.AddLayoutRect(gui, titleLabelWidth, rowHeight);
            ImText.Text(gui, TitleLabel.AsSpan(), titleLabelRect);

            var spacing = gui.Style.Layout.Spacing;
            // Two gaps sit between the three buttons, so spacing is subtracted twice. With
            // rowWidth 500, title 200 and spacing 10, each button is (500 - 200 - 20) / 3, about
            // 93.3.
            var flexWidth = (rowWidth - titleLabelWidth - spacing * 2) / 3;

            var selectionButtonRect = ImLayoutUtility.AddLayoutRect(gui, flexWidth, rowHeight);
            if (ImButton.Button(gui, DeselectAllLabel.AsSpan(), selectionButtonRect))
            {
                DeselectAllEntries();
            }

            ImLayoutUtility.AddSpacing(gui, spacing);

            selectionButtonRect = ImLayoutUtility.AddLayoutRect(gui, flexWidth, rowHeight);
            if (ImButton.Button(gui, SelectAllLabel.AsSpan(), selectionButtonRect))
            {
                SelectAllEntries();
            }

            ImLayoutUtility.AddSpacing(gui, spacing);

            selectionButtonRect = ImLayoutUtility.AddLayoutRect(gui, flexWidth, rowHeight);
            if (ImButton.Button(gui, EntryActionLabel.AsSpan(), selectionButtonRect))
            {
                PerformAction();
            }

            ImLayoutUtility.EndHorizontal(gui);
        }

        public void DrawToggle(ImGui gui, TEntry entry)
        {
            var entryChecked = IsEntrySelected(entry);
            // The checkbox only edits the local copy. A click is applied through ToggleEntry
            // instead of writing entryChecked back.
            if (ImCheckbox.Checkbox(gui, ref entryChecked, (EntryLabelGetter?.Invoke(entry)).AsSpan()))
            {
                ToggleEntry(entry);
            }
        }

        public bool IsEntrySelected(TEntry entry)
        {
            return entry != null && Entries != null && Entries.ContainsKey(entry) && Entries[entry];
        }

        public void ToggleEntry(TEntry entry)
        {
            if (entry == null || Entries == null) return;
            // The indexer adds keys that are missing, so toggling an entry not in the map inserts
            // it as checked.
            Entries[entry] = !IsEntrySelected(entry);
        }

        public void DeselectAllEntries()
        {
            // Builds a new dictionary with every key set to false instead of editing the existing
            // one in place.
            Entries = Entries?.ToDictionary(e => e.Key, _ => false);
        }

        public void SelectAllEntries()
        {
            Entries = Entries?.ToDictionary(e => e.Key, _ => true);
        }

        public void PerformAction()
        {
            if (Entries == null || EntryAction == null) return;

            foreach (var entry in Entries)
            {
                // Entries whose flag is false are skipped.
                if (!entry.Value) continue;
                EntryAction(entry.Key);
            }
        }
    }
}
