/*
 * Dropdown that picks one label from named groups of labels, with a search field and a collapsible
 * foldout for each group. The selection is a group index plus a label index into Source, and
 * SetSource remaps it by group name and label text when the list is replaced.
 * UpdateFilteredIndexes builds, for every group, the indexes of labels that contain the
 * lower-cased search text. Draw then renders each group as a foldout listing those labels.
 * Clicking a label sets the selection and closes the dropdown, and Draw returns true on that
 * frame; foldout open state is remembered per group index.
 */
using System.Collections.Generic;
using Imui.Controls;
using Imui.Core;
using Imui.Rendering;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class LabelGroupDropdown
    {
        public string DropdownPlaceholder;
        public string SearchStringPlaceholder;
        public string NoGroupsPlaceholder;
        /// <summary>
        /// {groupName} and {count} are replaced, where count is the number of labels that pass the
        /// filter, e.g. "Items (3)".
        /// </summary>
        public string FoldoutTitleTemplate;
        public string SearchString;
        public string LastSearchString;
        /// <summary>
        /// The selection counts only when both indexes are in range; -1 means none.
        /// </summary>
        public int SelectedGroupIndex;
        public int SelectedLabelIndex;
        public List<(string name, List<string> labels)> Source;
        /// <summary>
        /// One entry per group in Source order, including groups with no matching labels.
        /// </summary>
        public List<(int groupIndex, List<int> filteredLabelIndexes)> FilteredIndexes;
        /// <summary>
        /// Keyed by group index and created lazily; it is not remapped when SetSource reorders the
        /// groups.
        /// </summary>
        public Dictionary<int, bool> Foldouts;

        public LabelGroupDropdown(
            List<(string name, List<string> labels)> source = null,
            string dropdownPlaceholder = "Select",
            string searchStringPlaceholder = "Search",
            string noGroupsPlaceholder = "No groups found.",
            string foldoutTitleTemplate = "{groupName} ({count})"
        )
        {
            Source = source;
            DropdownPlaceholder = dropdownPlaceholder;
            SearchStringPlaceholder = searchStringPlaceholder;
            NoGroupsPlaceholder = noGroupsPlaceholder;
            FoldoutTitleTemplate = foldoutTitleTemplate;

            Initialize();
        }

        public virtual void Initialize()
        {
            SearchString = "";
            LastSearchString = "";
            SelectedGroupIndex = -1;
            SelectedLabelIndex = -1;

            UpdateFilteredIndexes();
        }

        public virtual void SetSource(List<(string name, List<string> labels)> source)
        {
            // The selection is looked up in the new list by group name and label text. The first
            // group with an equal name that contains the label wins. For example, a selection of
            // ("Items", "Key") in [("Items", ["Door"]), ("Items", ["Key"])] becomes group 1, label
            // 0.
            int newGroupIndex = -1;
            int newLabelIndex = -1;

            if (source != null
                && source.Count > 0
                && TryGetSelectedGroupNameAndLabel(
                    out string selectedGroupName,
                    out string selectedLabel))
            {
                for (int i = 0; i < source.Count; i++)
                {
                    (string name, List<string> labels) = source[i];
                    if (name != selectedGroupName)
                    {
                        continue;
                    }

                    // A null label list is treated as empty, so that group is skipped.
                    labels ??= new List<string>();
                    int labelIndex = labels.FindIndex(s => s == selectedLabel);
                    if (labelIndex < 0)
                    {
                        continue;
                    }

                    newGroupIndex = i;
                    newLabelIndex = labelIndex;
                    break;
                }
            }

            SelectedGroupIndex = newGroupIndex;
            SelectedLabelIndex = newLabelIndex;
            Source = source;

            UpdateFilteredIndexes();
        }

        public virtual void UpdateFilteredIndexes()
        {
            // Unlike EntriesTable there is no filtered flag; an empty source simply yields no
            // groups.
            if (Source == null || Source.Count == 0)
            {
                FilteredIndexes = new List<(int groupIndex, List<int> filteredLabelIndexes)>();
                return;
            }

            bool isEmptyFilter = string.IsNullOrWhiteSpace(LastSearchString);
            var newFilteredIndexes = new List<(int groupIndex, List<int> filteredLabelIndexes)>();

            // Every group is kept, so a search that matches nothing still shows each foldout with
            // a count of 0.
            for (int groupIndex = 0; groupIndex < Source.Count; groupIndex++)
            {
                List<string> labels = Source[groupIndex].labels ?? new List<string>();
                var filteredLabelIndexes = new List<int>();

                for (int labelIndex = 0; labelIndex < labels.Count; labelIndex++)
                {
                    // A blank filter keeps every label index, including those of null labels.
                    if (isEmptyFilter)
                    {
                        filteredLabelIndexes.Add(labelIndex);
                        continue;
                    }

                    // Null labels become empty, so they never match a non-blank filter.
                    string label = labels[labelIndex] ?? "";
                    if(label.ToLower().Contains(LastSearchString))
                    {
                        filteredLabelIndexes.Add(labelIndex);
                    }
                }

                newFilteredIndexes.Add((groupIndex, filteredLabelIndexes));
            }

            FilteredIndexes = newFilteredIndexes;
        }

        public virtual bool TryGetGroup(int groupIndex, out (string name, List<string> labels) labelGroup)
        {
            // On failure the out value is (null, null).
            if (Source == null || groupIndex < 0 || groupIndex >= Source.Count)
            {
                labelGroup = (null, null);
                return false;
            }

            labelGroup = Source[groupIndex];
            return true;
        }

        public virtual bool TryGetLabel(List<string> labels, int labelIndex, out string label)
        {
            if (labels == null || labelIndex < 0 || labelIndex >= labels.Count)
            {
                label = null;
                return false;
            }

            label = labels[labelIndex];
            return true;
        }

        public virtual bool TryGetGroupNameAndLabel(int groupIndex, int labelIndex, out string groupName, out string label)
        {
            // Both indexes must be in range; the label itself can still be null if the list holds
            // null.
            if (TryGetGroup(groupIndex, out (string name, List<string> labels) labelGroup)
                && TryGetLabel(labelGroup.labels, labelIndex, out label))
            {
                groupName = labelGroup.name;
                return true;
            }

            groupName = null;
            label = null;
            return false;
        }

        public virtual bool TryGetSelectedGroupNameAndLabel(out string selectedGroupName, out string selectedLabel)
            => TryGetGroupNameAndLabel(SelectedGroupIndex, SelectedLabelIndex, out selectedGroupName, out selectedLabel);

        public virtual bool Draw(ImGui gui)
        {
            // Returns true only on frames where a label was clicked.
            bool changed = false;

            if (!TryGetSelectedGroupNameAndLabel(
                out string _,
                out string selectedLabel))
            {
                // The dropdown button shows the selected label, or the placeholder when nothing
                // valid is selected.
                selectedLabel = DropdownPlaceholder;
            }

            // The search bar and foldouts are drawn, and EndDropdown called, only while the
            // dropdown is open.
            if (ImDropdown.BeginDropdown(
                gui: gui,
                text: selectedLabel))
            {
                DrawSearchBar(gui);

                if (FilteredIndexes == null || FilteredIndexes.Count == 0)
                {
                    DrawNoGroupsInfo(gui);
                }
                else
                {
                    foreach ((int groupIndex, List<int> filteredLabelIndexes) in FilteredIndexes)
                    {
                        // The |= lets every foldout keep drawing after one reports a change.
                        changed |= DrawFoldout(gui, groupIndex, filteredLabelIndexes);
                    }
                }

                ImDropdown.EndDropdown(gui);
            }

            return changed;
        }

        public virtual void DrawSearchBar(ImGui gui)
        {
            if (TextEditWithIMESupport.IMETextEdit(gui, ref SearchString, SearchStringPlaceholder)
                && SearchString != null)
            {
                // Same normalisation as EntriesTable: trimmed and lower-cased, which makes
                // matching case-insensitive.
                LastSearchString = SearchString.Trim().ToLower();
                UpdateFilteredIndexes();
            }
        }

        public virtual void DrawNoGroupsInfo(ImGui gui)
        {
            ImText.Text(gui, NoGroupsPlaceholder);
        }

        public virtual bool DrawFoldout(ImGui gui, int groupIndex, List<int> labelIndexes)
        {
            // Draws one group and returns true when a label inside it was clicked.
            if (!TryGetGroup(groupIndex, out (string name, List<string> labels) labelGroup))
            {
                return false;
            }

            labelIndexes ??= new List<int>();

            string groupName = labelGroup.name ?? "";
            // A null template falls back to the default pattern.
            string structure = FoldoutTitleTemplate ?? "{groupName} ({count})";
            string title = structure
                .Replace("{groupName}", groupName)
                .Replace("{count}", labelIndexes.Count.ToString());

            // The stored state is passed as openByDefault, and the foldout's result is written
            // back every frame. A closed foldout returns before any labels are drawn and without
            // calling EndFoldout.
            if (!ImFoldout.BeginFoldout(
                gui: gui,
                text: title,
                openByDefault: IsFoldoutOpen(groupIndex)))
            {
                UpdateFoldout(groupIndex, false);
                return false;
            }
            UpdateFoldout(groupIndex, true);

            bool changed = false;

            var labels = labelGroup.labels;
            // A label is highlighted only when both the group index and the label index match the
            // selection.
            bool isSelectGroup = groupIndex == SelectedGroupIndex;
            foreach (int labelIndex in labelIndexes)
            {
                if (!TryGetLabel(labels, labelIndex, out string label))
                {
                    continue;
                }

                if (!ImMenu.Menu(
                    gui,
                    label,
                    isSelectGroup && labelIndex == SelectedLabelIndex))
                {
                    continue;
                }

                SelectedGroupIndex = groupIndex;
                SelectedLabelIndex = labelIndex;
                changed = true;

                // The dropdown closes after the click, but the loop still finishes drawing the
                // remaining labels.
                ImDropdown.CloseDropdown(gui);
            }

            ImFoldout.EndFoldout(gui);

            return changed;
        }

        /// <summary>
        /// Groups with no recorded state count as closed, so each group starts collapsed.
        /// </summary>
        public virtual bool IsFoldoutOpen(int groupIndex)
            => Foldouts != null
            && Foldouts.ContainsKey(groupIndex)
            && Foldouts[groupIndex];

        public virtual void UpdateFoldout(int groupIndex, bool isOpen)
        {
            Foldouts ??= new Dictionary<int, bool>();
            Foldouts[groupIndex] = isOpen;
        }
    }
}
