/*
 * Registers the text fields of each progression unlock in the ProgressionUnlocks group, plus a
 * progress-line template for unlocks that show progress.
 */
using System;

namespace WKLocalizationDebugger.Scanners
{
    public class ProgressionUnlockScanner : TranslationScanner
    {
        public ProgressionUnlockScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}
        

        //
        // Scanning

        public override void Scan()
        {
            Scan<ProgressionUnlock>(o => HandleProgressionUnlock(o));
        }

        public void HandleProgressionUnlock(ProgressionUnlock unlock)
        {
            if (unlock == null)
                return;

            RegisterOriginalText("ProgressionUnlocks", "LogbookUnlockTitles", unlock.unlockLogDescription);
            RegisterOriginalText("ProgressionUnlocks", "UnlockTitles", unlock.unlockTitle);
            RegisterOriginalText("ProgressionUnlocks", "UnlockDescriptions", unlock.unlockDescription);
            RegisterOriginalText("ProgressionUnlocks", "UnlockHints", unlock.unlockHint);

            // Unlocks without a visible progress line stop here.
            if (!unlock.showProgression)
                return;
            
            // Unlike the other entries, this one is keyed by the unlock id. Doubled braces make
            // literal placeholders, e.g. progressionString "ROACHES" gives "Progress:
            // {current}/{required} ROACHES".
            RegisterOriginalText
            (
                "ProgressionUnlocks",
                "UnlockProgressTextTemplates",
                unlock.id,
                $"Progress: {{current}}/{{required}} {unlock.progressionString}"
            );
        }
    }
}
