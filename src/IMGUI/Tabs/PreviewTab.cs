/*
 * Lets the user pick one translation group from a dropdown and shows its lines in a preview table.
 * Update reloads all groups from the catalog, sorts their paths under two headings for the
 * dropdown, and refreshes the selected table's filter. Picking an entry calls SetTable, which
 * fetches or builds the table for that path, keeping one table per path, and loads the group's
 * translations into it. SelectedTable is also read by PluginWindow to send the navigation and
 * toggle keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using Imui.Controls;
using Imui.Core;
using UnityEngine;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Tabs;

public class PreviewTab : ITab
{
    public string TabName { get; set; } = "Preview";

    public string SelectLabel;
    public string PreviewableGroupName;
    public string NonPreviewableGroupName;

    public float SelectLabelWidthScale;

    /// <summary>
    /// Each item pairs a group path with its translations; it stays null until Update or SetTable
    /// runs.
    /// </summary>
    public List<(string, List<Translation>)> AllTranslations;

    public LabelGroupDropdown Dropdown;

    /// <summary>
    /// Tables are kept by group path, so selecting a group again reuses the same table object and
    /// whatever state it holds.
    /// </summary>
    public Dictionary<string, TranslationPreviewTable> Tables;

    public TranslationPreviewTable SelectedTable;

    public PreviewTab()
    {
        SelectLabel = "Select translations";
        PreviewableGroupName = "Preview implemented";
        NonPreviewableGroupName = "Preview not implemented";

        // The label takes 40 percent of the layout width, for example 320 of 800, and the dropdown
        // is drawn after it in the same row.
        SelectLabelWidthScale = 0.4f;

        Dropdown = new(
            source: null,
            dropdownPlaceholder: "(No translations selected)",
            searchStringPlaceholder: "Search translations",
            noGroupsPlaceholder: "No translations found.",
            foldoutTitleTemplate: "{groupName} ({count})"
        );

        Tables = new();
    }

    public void Update()
    {
        UpdateAllTranslations();
        UpdateDropdown();
        UpdateTable();
    }

    public void UpdateAllTranslations()
    {
        AllTranslations = TranslationManager.Catalog?.GetAllTranslations();
    }

    public void UpdateDropdown()
    {
        if (Dropdown == null) return;

        // An empty or missing catalog clears the dropdown's source instead of keeping stale paths.
        if (AllTranslations == null || AllTranslations.Count == 0)
        {
            Dropdown.SetSource(null);
            return;
        }

        List<string> groupPaths = AllTranslations
            .Select(g => g.Item1)
            .ToList();

        // Paths are split by whether a preview exists and sorted within each heading; headings
        // keep the order in which their first path appears, so paths [Notes.NoteTexts, X,
        // Documents.DocumentTexts] give Preview implemented [Documents.DocumentTexts,
        // Notes.NoteTexts] followed by Preview not implemented [X].
        List<(string, List<string>)> dropdownSource = groupPaths
            .GroupBy(p => GetPreviewGroupName(p))
            .Select(g => (g.Key, g.OrderBy(p => p).ToList()))
            .ToList();

        Dropdown.SetSource(dropdownSource);
    }


    public void UpdateTable()
    {
        // Only the shown table is refreshed; other stored tables are not touched here.
        SelectedTable?.UpdateFilteredIndexes();
    }

    public TranslationPreviewTable GetOrCreateTable(string groupPath)
    {
        if (groupPath == null) return null;

        // Recreates the store if it was set to null.
        Tables ??= new();

        // A stored null entry is treated as missing and replaced with a new table below.
        if (Tables.TryGetValue(groupPath, out var table) && table != null)
        {
            return table;
        }

        // Six known paths get their own table type and every other path gets the plain table; this
        // set of paths must match GetPreviewGroupName so the dropdown headings agree with the
        // tables built here.
        table = groupPath switch
        {
            "AnnouncementSubtitles.AnnouncementSubtitles" => new AnnouncementSubtitlePreviewTable(null, "AnnouncementSubtitlePatch", "AnnouncementSubtitleTimingPatch", "AnnouncementSubtitleTimings"),

            "Documents.DocumentTexts" => new DocumentPreviewTable(null),

            "MotherSubtitles.MotherSubtitles" => new MotherSubtitlePreviewTable(null, "MotherSubtitlePatch"),

            "Notes.NoteTexts" => new NoteTextPreviewTable(null),

            "RecordingSubtitles.RecordingSubtitles" => new RecordingSubtitlePreviewTable(null, "RecordingSubtitlePatch", "RecordingSubtitleTimingPatch", "RecordingSubtitleTimings"),

            "RoachTraderSubtitles.RoachTraderSubtitles" => new RoachTraderSubtitlePreviewTable(null, "RoachTraderSubtitlePatch"),

            _ => new TranslationPreviewTable(null, "Search lines", "No lines found.")
        };

        Tables[groupPath] = table;
        return table;
    }

    public void SetTable(string groupPath)
    {
        SelectedTable = GetOrCreateTable(groupPath);
        if (SelectedTable == null) return;

        // Register groupPath's translations to the preview table.

        List<Translation> translations = new();

        // The catalog is read again so the table receives the current translations rather than
        // those loaded at the last Update.
        UpdateAllTranslations();

        if (AllTranslations != null)
        {
            // If the path is no longer in the catalog, the table is given an empty list rather
            // than left with its previous rows.
            int index = AllTranslations.FindIndex(g => g.Item1 == groupPath);
            if (index >= 0)
            {
                translations = AllTranslations[index].Item2;
            }
        }

        SelectedTable.SetSource(translations);
    }

    public void Draw(ImGui gui)
    {
        ImLayoutUtility.AddSpacing(gui);

        DrawDropdown(gui);
        DrawTable(gui);
    }

    public void DrawDropdown(ImGui gui)
    {
        ImLayoutUtility.BeginHorizontal(gui, 0.0f, 0.0f);

        float rowHeight = ImLayoutUtility.GetRowHeight(gui);
        float labelWidth = ImLayoutUtility.GetLayoutWidth(gui) * SelectLabelWidthScale;

        ImRect labelRect = ImLayoutUtility.AddLayoutRect(gui, labelWidth, rowHeight);
        ImText.Text(gui, SelectLabel.AsSpan(), labelRect, isMarkup: false, overflow: Imui.Rendering.ImTextOverflow.Ellipsis);

        // The chosen label is a group path, which SetTable uses as the key for both the table
        // store and the catalog lookup.
        if (Dropdown != null && Dropdown.Draw(gui))
        {
            if (Dropdown.TryGetSelectedGroupNameAndLabel(out var selectedGroupName, out var selectedLabel))
            {
                SetTable(selectedLabel);
            }
        }

        ImLayoutUtility.EndHorizontal(gui);
    }

    public void DrawTable(ImGui gui)
    {
        SelectedTable?.Draw(gui);
    }

    /// <summary>
    /// 指定したプレビューグループが実装済みかで、グループ名を返す。
    /// </summary>
    public string GetPreviewGroupName(string groupPath)
    {
        // Returns PreviewableGroupName only for the six paths that GetOrCreateTable maps to a
        // dedicated table; any other path, including null, falls under NonPreviewableGroupName.
        return groupPath switch
        {
            "AnnouncementSubtitles.AnnouncementSubtitles" => PreviewableGroupName,
            "Documents.DocumentTexts" => PreviewableGroupName,
            "MotherSubtitles.MotherSubtitles" => PreviewableGroupName,
            "Notes.NoteTexts" => PreviewableGroupName,
            "RecordingSubtitles.RecordingSubtitles" => PreviewableGroupName,
            "RoachTraderSubtitles.RoachTraderSubtitles" => PreviewableGroupName,
            _ => NonPreviewableGroupName
        };
    }
}
