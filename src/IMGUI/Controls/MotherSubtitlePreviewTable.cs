/*
 * Previews lines for the psychic communication HUD element. Selecting column 0 disables the
 * subtitle module, and selecting column 1 enables it together with the font module. Then the
 * entry's localized "mother" text is played on the first such element found in the scene.
 */
using System.Collections.Generic;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class MotherSubtitlePreviewTable : TranslationPreviewTable
    {
        public string SubtitleModuleName;

        public MotherSubtitlePreviewTable(
            List<Translation> source = null,
            string subtitleModuleName = "MotherSubtitlePatch"
        ) : base(source, "Search lines", "No lines found.")
        {
            SubtitleModuleName = subtitleModuleName;
        }

        public override void OnCellSelected(int index, int column)
        {
            if (column == 0)
            {
                DisableModule();
            }
            else if (column == 1)
            {
                EnableModule();
            }

            // Without the HUD element in the scene nothing plays, but the module toggle has
            // already been applied.
            var motherSubtitle = UnityEngine.Object.FindAnyObjectByType<HUD_CustomElement_PsychicCommunication>();
            if (motherSubtitle != null
                && TryGetEntry(index, out var entry)
                && entry?.Key != null)
            {
                // The text comes from the localization manager by key, not from the row's
                // OriginalText or TranslatedText.
                string text = CL_LocalizationManager.GetLocalization("mother", entry.Key);
                motherSubtitle.PlaySubtitle(text);
            }
        }

        /// <summary>
        /// 啟用字幕模組。
        /// </summary>
        public void EnableModule()
        {
            // The font module is enabled here, but DisableModule leaves it on.
            WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
            WKLocalizationLoaderWrapper.EnableModule(SubtitleModuleName);
        }

        /// <summary>
        /// 禁用字幕模組。
        /// </summary>
        public void DisableModule()
            => WKLocalizationLoaderWrapper.DisableModule(SubtitleModuleName);
    }
}
