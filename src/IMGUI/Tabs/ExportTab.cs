/*
 * Lists the catalog's translation groups as toggles, each with an Export action that writes that
 * group to the configured export folder. Groups stays null until Update runs; Update reloads the
 * groups from TranslationManager and passes them to the toggles, so Draw shows only the
 * placeholder before that.
 */
using System;
using System.Collections.Generic;
using BepInEx.Configuration;
using Imui.Controls;
using Imui.Core;
using WKLib.API.UI;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Tabs;

public class ExportTab : ITab
{
    public string TabName { get; set; } = "Export";

    public string NoTranslationsPlaceholder;

    public List<TranslationGroup> Groups;
    public EntriesToggles<TranslationGroup> GroupsToggles;

    public ExportTab()
    {
        NoTranslationsPlaceholder = "No translations found.";

        // The source starts null and is filled by Update; each toggle is labelled with its group's
        // name.
        GroupsToggles = new(
            source: null,
            entryLabelGetter: g => g.GroupName,
            entryAction: g => Export(g),
            titleLabel: "Select translations",
            deselectAllLabel: "Deselect All",
            selectAllLabel: "Select All",
            entryActionLabel: "Export"
        );
    }

    public void Update()
    {
        Groups = TranslationManager.Catalog?.TranslationGroups;
        GroupsToggles?.SetSource(Groups);
    }

    public void Export(TranslationGroup translationGroup)
    {
        // Nothing is exported when no exporter exists; a missing folder setting is passed on as
        // null.
        TranslationManager.Exporter?.ExportTranslationGroup(
            translationGroup,
            exportFolder: ConfigManager.ExportFolderPath?.Value
        );
    }

    public void Draw(ImGui gui)
    {
        UIUtility.DrawConfigEntry(gui, ConfigManager.ExportFolderPath);

        // The folder field is drawn before this check, so the path can be set even when no groups
        // exist yet.
        if (Groups == null || Groups.Count == 0)
        {
            DrawNoTranslationsInfo(gui);
            return;
        }

        GroupsToggles.DrawHeader(gui);
        Groups.ForEach(i => GroupsToggles.DrawToggle(gui, i));
    }

    public void DrawNoTranslationsInfo(ImGui gui)
    {
        ImText.Text(gui, NoTranslationsPlaceholder.AsSpan(), isMarkup: false);
    }
}
