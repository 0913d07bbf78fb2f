/*
 * Loads a translation entry into the scene's document reader so it can be previewed in the
 * reader's own UI. Column 0 shows the original text and column 1 the translated text, and each
 * falls back to the other when it is null; column 1 also enables the font module first.
 * SetDocument processes the text and splits it into pages at </page>. It takes an audio clip from
 * a first page that contains "AudioClip:", then resets the reader to its first page and refreshes
 * its page data and buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Imui.Controls;
using Imui.Core;
using UnityEngine;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class DocumentPreviewTable : TranslationPreviewTable
    {
        public DocumentPreviewTable(
            List<Translation> source = null
        ) : base(source, "Search lines", "No lines found.")
        { }

        public override void OnCellSelected(int index, int column)
        {
            // Column 0 does not disable the font module, so it stays on once a translated cell has
            // been chosen.
            if (column == 1)
            {
                WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
            }

            // With no document reader in the scene, the selection changes nothing beyond the
            // module toggle.
            var reader = UnityEngine.Object.FindAnyObjectByType<App_DocumentReader>();
            if (reader != null
                && TryGetEntry(index, out var entry)
                && entry?.Key != null)
            {
                string value = column switch
                {
                    0 => entry.OriginalText ?? entry.TranslatedText,
                    1 => entry.TranslatedText ?? entry.OriginalText,
                    _ => null
                };

                // Columns other than 0 and 1 produce null, which SetDocument ignores.
                SetDocument(reader, value);
            }
        }

        public void SetDocument(App_DocumentReader reader, string text)
        {
            if (reader == null
                || text == null)
            {
                return;
            }

            // The curly apostrophe is replaced with a straight one after processing.
            text = DarkMachineFunctions
                .ProcessText(text, true)
                .Replace('’', '\'');

            // Text without any </page> becomes a single page; split never returns an empty array.
            string[] pages = text.Split("</page>");
            if (pages == null || pages.Length == 0)
            {
                return;
            }

            // Any exception from the reader calls is swallowed, which can leave the reader with
            // new pages but without refreshed buttons.
            try
            {
                reader.pages = pages
                    .Select(p => p.TrimStart())
                    .ToList();

                string firstPage = reader.pages[0];
                // Only the text between the first and second colon is used as the resource path.
                // The header page is removed so that it is not displayed, and the clip, which may
                // be null if loading fails, starts after half a second.
                if (firstPage.Contains("AudioClip:"))
                {
                    string[] words = firstPage.Split(":");
                    if (words.Length > 1)
                    {
                        reader.loadedClip = Resources.Load<AudioClip>(words[1]);
                    }
                    reader.playerSlider.SetValueWithoutNotify(0);
                    reader.pages.RemoveAt(0);
                    reader.audioSource.clip = reader.loadedClip;
                    reader.audioSource.PlayDelayed(0.5f);
                }
                // The current page is reset before the refresh, so the reader always opens the new
                // document at its start.
                reader.curPage = 0;

                reader.UpdatePageData();
                reader.UpdateButtons();
            }
            catch
            { }
        }
    }
}
