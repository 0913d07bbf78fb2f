/*
 * Previews roach trader dialogue. It toggles the subtitle module for the chosen column, then shows
 * the entry's localized "roachtrader" text through the UI manager's subtitle display with a fixed
 * colour tag. No audio is played.
 */
using System.Collections.Generic;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class RoachTraderSubtitlePreviewTable : TranslationPreviewTable
    {
        public string SubtitleModuleName;

        public RoachTraderSubtitlePreviewTable(
            List<Translation> source = null,
            string subtitleModuleName = "RoachTraderSubtitlePatch"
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

            // Rows without a key show nothing, though the module toggle has already happened.
            if(TryGetEntry(index, out var entry) && entry?.Key != null)
            {
                // Failures in the lookup or the display are swallowed, so a bad key leaves the
                // screen unchanged.
                try
                {
                    string content = CL_LocalizationManager.GetLocalization("roachtrader", entry.Key);
                    CL_UIManager.ShowSubtitle(content, "<color=#ad8157>");
                }
                catch { }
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
