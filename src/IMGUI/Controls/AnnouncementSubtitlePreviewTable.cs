/*
 * Previews announcement lines and shows their timing. Selecting a cell in column 0 turns the
 * subtitle and timing modules off, and selecting column 1 turns them on together with the font
 * module. In both cases the entry's audio clip, looked up by key, is then played through the
 * announcement controller. Hover tooltips list the key, the clip length and a subtitle duration,
 * which is either estimated from the cell text or read as a custom timing. The custom timing comes
 * by reflection from a static dictionary field on the timing module's class, so TimingModuleName
 * and TimingFieldName must name that module and field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Imui.Core;
using UnityEngine;
using WKLocalizationDebugger.Localization;
using WKLocalizationDebugger.Scanners;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class AnnouncementSubtitlePreviewTable : TranslationPreviewTable
    {
        /// <summary>
        /// Matches inline tags such as &lt;delay=1.5&gt; or &lt;delay = -.5&gt;,
        /// case-insensitively, and captures the signed decimal in group 1; GetSubtitleLength uses
        /// it to adjust its estimate.
        /// </summary>
        public static readonly Regex DelayRegex = new (@"<delay\s*=\s*([+-]?\d*\.?\d+)>",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Module name passed to WKLocalizationLoaderWrapper by EnableModule and DisableModule.
        /// </summary>
        public string SubtitleModuleName;
        /// <summary>
        /// Toggled together with the subtitle module, and also the module whose class
        /// TryGetCustomSubtitleLength searches for the timing field.
        /// </summary>
        public string TimingModuleName;
        /// <summary>
        /// Static field on the timing module's class; it is read only when its type is exactly
        /// Dictionary&lt;string, List&lt;float&gt;&gt;.
        /// </summary>
        public string TimingFieldName;

        public AnnouncementSubtitlePreviewTable(
            List<Translation> source = null,
            string subtitleModuleName = "AnnouncementSubtitlePatch",
            string timingModuleName = "AnnouncementSubtitleTimingPatch",
            string timingFieldName = "AnnouncementSubtitleTimings"
        ) : base(source, "Search lines", "No lines found.")
        {
            SubtitleModuleName = subtitleModuleName;
            TimingModuleName = timingModuleName;
            TimingFieldName = timingFieldName;
        }

        public override void OnCellSelected(int index, int column)
        {
            // Module state changes before playback, so the clip starts with the chosen state
            // already applied; columns other than 0 and 1 leave the modules as they are but still
            // play.
            if (column == 0)
            {
                DisableModule();
            }
            else if (column == 1)
            {
                EnableModule();
            }

            // If the row has no key or no clip matches it, nothing plays, but the module toggle
            // above has already taken effect.
            if(TryGetEntry(index, out var entry)
                && entry?.Key != null
                && AudioClipScanner.TryGetAudioClip(entry.Key, out AudioClip clip))
            {
                // With no announcement controller instance the call is skipped and nothing plays.
                AnnouncementController.instance?.StartAnnouncement(clip, null, true);
            }
        }

        /// <summary>
        /// 啟用字幕模組。
        /// </summary>
        public void EnableModule()
        {
            // The font module is switched on here, but DisableModule leaves it enabled.
            WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
            WKLocalizationLoaderWrapper.EnableModule(SubtitleModuleName);
            WKLocalizationLoaderWrapper.EnableModule(TimingModuleName);
        }

        /// <summary>
        /// 禁用字幕模組。
        /// </summary>
        public void DisableModule()
        {
            WKLocalizationLoaderWrapper.DisableModule(SubtitleModuleName);
            WKLocalizationLoaderWrapper.DisableModule(TimingModuleName);
        }

        public override List<(string text, Color32 color)> GetCellColoredTooltipTexts(int index, int column)
        {
            // Returning null makes DrawCell show no tooltip for rows that are out of range or have
            // no key.
            if(!TryGetEntry(index, out var entry) || entry?.Key == null)
            {
                return null;
            }

            string tooltipKey = entry.Key;

            // Columns other than 0 and 1 use empty text, whose estimate is the bare 0.8s base.
            string columnText = column switch
            {
                0 => entry.OriginalText,
                1 => entry.TranslatedText,
                _ => "",
            };

            var tooltipTexts = new List<(string text, Color32 color)>();

            tooltipTexts.Add((tooltipKey, ColorPalette.CornflowerBlue));
            
            if(TryGetAudioLength(tooltipKey, out float audioLength))
            {
                string tooltipText = $"Audio Length: {audioLength:F3}s";
                tooltipTexts.Add((tooltipText, ColorPalette.LightGreen));
            }

            // Custom timings apply only to the translated column; column 0, or column 1 without a
            // timing entry, falls back to the estimate from the column's own text.
            if(column == 1 && TryGetCustomSubtitleLength(tooltipKey, out float customSubtitleLength))
            {
                string tooltipText = $"Custom Subtitle Length: {customSubtitleLength:F3}s";
                tooltipTexts.Add((tooltipText, ColorPalette.Gold));
            }
            else
            {
                float subtitleLength = GetSubtitleLength(columnText);
                string tooltipText = $"Subtitle Length: {subtitleLength:F3}s";
                tooltipTexts.Add((tooltipText, ColorPalette.Gold));
            }

            return tooltipTexts;
        }

        /// <summary>
        /// Uses the announcement clip set; RecordingSubtitlePreviewTable overrides this to measure
        /// radio clips instead.
        /// </summary>
        public virtual bool TryGetAudioLength(string key, out float length)
        {
            if(AudioClipScanner.TryGetAudioClip(key, out AudioClip clip))
            {
                length = clip.length;
                return true;
            }

            length = 0;
            return false;
        }

        /// <summary>
        /// The estimate is 0.1s per character plus a 0.8s base, and each delay tag adds its value
        /// while removing the time counted for its own characters. For example,
        /// "Hello&lt;delay=1&gt;" has 14 characters, giving 2.2s; the tag adds 1 and takes away 9 ×
        /// 0.1, giving 2.3s. Null input gives 0, not the base.
        /// </summary>
        public float GetSubtitleLength(string subtitle)
        {
            if(subtitle == null)
            {
                return 0;
            }

            // Line-break tags are removed before counting, so they add no time.
            subtitle = subtitle.Replace("<br>", "");
            float subtitleLength = subtitle.Length * 0.1f + 0.8f;

            for(var match = DelayRegex.Match(subtitle); match.Success; match = match.NextMatch())
            {
                // Parsing uses the invariant culture, so "1.5" is read the same whatever the
                // locale; if parsing fails, only the tag's length is subtracted.
                if (float.TryParse(match.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float delaySeconds))
                {
                    subtitleLength += delaySeconds;
                }
                subtitleLength -= match.Length * 0.1f;
            }

            return subtitleLength;
        }

        /// <summary>
        /// Succeeds only when every step holds: a non-null key, the module field found, the exact
        /// dictionary type, a non-null static value, and a non-empty list for the key. Otherwise
        /// length is 0 and the result is false.
        /// </summary>
        public bool TryGetCustomSubtitleLength(string key, out float length)
        {
            if(key != null
                && WKLocalizationLoaderWrapper.TryGetModuleClassField(TimingModuleName, TimingFieldName, out var timingsField)
                && timingsField?.FieldType == typeof(Dictionary<string, List<float>>)
                && timingsField.GetValue(null) is Dictionary<string, List<float>> timings
                && timings.TryGetValue(key, out var timingValues)
                && timingValues != null
                && timingValues.Count > 0)
            {
                // The largest timing in the list is used, e.g. [0.5, 2.0, 4.25] gives 4.25.
                length = timingValues.Max();
                return true;
            }

            length = 0;
            return false;
        }
    }
}
