/*
 * Specializes the announcement preview for radio recordings. Clip lookups use the radio clip set,
 * both for playback and for the audio length in tooltips, while the estimate and custom timing
 * logic is inherited under recording-specific module and field names. On selection the clip plays
 * on the scene's radio audio source when there is one, otherwise through the announcement
 * controller. The localized "recordings" text is then shown as a subtitle.
 */
using System.Collections.Generic;
using UnityEngine;
using WKLocalizationDebugger.Localization;
using WKLocalizationDebugger.Scanners;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class RecordingSubtitlePreviewTable : AnnouncementSubtitlePreviewTable
    {
        public RecordingSubtitlePreviewTable(
            List<Translation> source = null,
            string subtitleModuleName = "RecordingSubtitlePatch",
            string timingModuleName = "RecordingSubtitleTimingPatch",
            string timingFieldName = "RecordingSubtitleTimings"
        ) : base(source, subtitleModuleName, timingModuleName, timingFieldName)
        { }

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

            // This replaces the base selection logic entirely; the module toggle above is the same
            // as in the base class.
            if(TryGetEntry(index, out var entry)
                && entry?.Key != null
                && AudioClipScanner.TryGetRadioClip(entry.Key, out AudioClip clip))
            {
                var radio = UnityEngine.Object.FindAnyObjectByType<ENV_Radio>();
                // A missing radio, or a radio without an audio source, falls back to the
                // announcement controller.
                var audio = radio?.aud;

                if (audio != null)
                {
                    audio.clip = clip;
                    audio.Play();
                }
                else
                {
                    AnnouncementController.instance?.StartAnnouncement(clip, null, true);
                }

                // Exceptions from the localization lookup or the subtitle display are ignored; the
                // audio has already started by then.
                try
                {
                    string content = CL_LocalizationManager.GetLocalization("recordings", entry.Key);
                    CL_UIManager.ShowSubtitle(content, "");
                }
                catch { }
            }
        }

        public override bool TryGetAudioLength(string key, out float length)
        {
            // Radio clips are used here, so tooltip audio lengths match the clip that
            // OnCellSelected plays.
            if(AudioClipScanner.TryGetRadioClip(key, out AudioClip clip))
            {
                length = clip.length;
                return true;
            }

            length = 0;
            return false;
        }
    }
}
