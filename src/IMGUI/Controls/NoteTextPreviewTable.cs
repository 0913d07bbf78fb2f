/*
 * Writes a translation entry's text into a note, either the one currently active or any note in
 * the scene, so that it is rendered by the note's own text component. Column 0 writes the original
 * text and column 1 the translated text, each falling back to the other, and column 1 also enables
 * the font module first.
 */
using System.Collections.Generic;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    public class NoteTextPreviewTable : TranslationPreviewTable
    {
        /// <summary>
        /// Holds the note returned by the last GetActiveNote call; it is refreshed on every
        /// selection.
        /// </summary>
        public HandItem_Note ActiveNote;

        public NoteTextPreviewTable(
            List<Translation> source = null
        ) : base(source, "Search lines", "No lines found.")
        { }

        public override void OnCellSelected(int index, int column)
        {
            if (column == 1)
            {
                WKLocalizationLoaderWrapper.EnableModule("FontAssetPatch");
            }

            var note = GetActiveNote();
            if (note != null && TryGetEntry(index, out var entry) && entry != null)
            {
                string value = column switch
                {
                    0 => entry.OriginalText ?? entry.TranslatedText,
                    1 => entry.TranslatedText ?? entry.OriginalText,
                    _ => null
                };

                // Leading whitespace is trimmed after processing.
                note.text.text = DarkMachineFunctions.ProcessText(value, true).TrimStart();
            }
        }

        /// <summary>
        /// Prefers the current active note, otherwise the first note found in the scene; the result
        /// can be null.
        /// </summary>
        public HandItem_Note GetActiveNote()
        {
            if (HandItem_Note.currentActiveNote != null)
            {
                ActiveNote = HandItem_Note.currentActiveNote;
            }
            else
            {
                ActiveNote = UnityEngine.Object.FindAnyObjectByType<HandItem_Note>();
            }

            return ActiveNote;
        }
    }
}
