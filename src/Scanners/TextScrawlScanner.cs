/*
 * Collects scrawl text from scrawl effects, engraved doors and session events into
 * TextScrawls/ScrawlTextTemplates. Session events are walked module by module: text modules
 * register their lines, while sequencer, after-trigger and camera-check modules lead to nested
 * modules that are handled the same way. Module types not matched below are ignored.
 */
using System;

namespace WKLocalizationDebugger.Scanners
{
    public class TextScrawlScanner : TranslationScanner
    {
        public TextScrawlScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}


        //
        // Scanning

        public override void Scan()
        {
            Scan<UT_ScrawlEffect>(o => HandleScrawlEffect(o));
            Scan<DEN_EngravedDoor>(o => HandleEngravedDoor(o));

            var assetDatabase = GetFullAssetDatabase();

            if (assetDatabase == null)
                return;

            // Session events come from the asset database, so with no database only the two
            // component passes run.
            assetDatabase.sessionEvents?.ForEach(i => HandleSessionEvent(i));
        }

        public void HandleScrawlEffect(UT_ScrawlEffect scrawlEffect)
        {
            if (scrawlEffect == null)
                return;

            RegisterOriginalText("TextScrawls", "ScrawlTextTemplates", scrawlEffect.playScrawl);
        }

        public void HandleEngravedDoor(DEN_EngravedDoor engravedDoor)
        {
            if (engravedDoor == null)
                return;

            var headerStrings = engravedDoor.headerStrings;

            if (headerStrings == null || headerStrings.Count <= 0)
                return;

            // Each header is wrapped in a red color tag before registering, e.g. "KEEP OUT"
            // becomes "<color=red>KEEP OUT</color>", so the key is the tagged string rather than
            // the plain header.
            foreach (var i in headerStrings)
                RegisterOriginalText("TextScrawls", "ScrawlTextTemplates", $"<color=red>{i}</color>");
        }

        public void HandleSessionEvent(SessionEvent sessionEvent)
        {
            if (sessionEvent == null)
                return;

            sessionEvent.modules?.ForEach(i => HandleSessionEventModule(i));
        }

        public void HandleSessionEventModule(SessionEventModule sessionEventModule)
        {
            // Certain modules can call other modules, which might call more modules, and so forth
            // To make sure we can index everything involved in a SessionEvent, handle these as they come
            // We can do this with both mutltiple handlers and recursion

            if (sessionEventModule is SessionEventModule_TextEvent moduleTextEvent)
            {
                // A fixed-line event contributes only playScrawl; its lines list is not read.
                if (!moduleTextEvent.randomLines)
                {
                    RegisterOriginalText("TextScrawls", "ScrawlTextTemplates", moduleTextEvent.playScrawl);
                    return;
                }

                var lines = moduleTextEvent.lines;

                if (lines == null || lines.Count <= 0)
                    return;

                // With random lines, every candidate line is registered and playScrawl is not.
                foreach (var i in lines)
                    RegisterOriginalText("TextScrawls", "ScrawlTextTemplates", i);

                return;
            }

            if (sessionEventModule is SessionEventModule_ModuleSequencer moduleSequencer)
            {
                // Sequencers hold sequence events rather than modules; each event's modules come
                // back through HandleSessionEventModule.
                moduleSequencer.sequenceEvents?.ForEach(i => HandleSessionEventModuleSequence(i));
                return;
            }

            if (sessionEventModule is SessionEventModule_AddModuleAfterTrigger moduleAfter)
            {
                moduleAfter.modules?.ForEach(i => HandleSessionEventModule(i));
                return;
            }

            if (sessionEventModule is SessionEventModule_CameraDirectionCheck moduleCameraCheck)
            {
                moduleCameraCheck.modulesOnCheck?.ForEach(i => HandleSessionEventModule(i));
                return;
            }
        }

        public void HandleSessionEventModuleSequence(SessionEventModule_ModuleSequencer.SequenceEvent moduleSequence)
        {
            if (moduleSequence == null)
                return;

            // Closes the loop with HandleSessionEventModule, so nested sequences are walked as
            // deep as they go.
            moduleSequence.modules?.ForEach(i => HandleSessionEventModule(i));
        }
    }
}
