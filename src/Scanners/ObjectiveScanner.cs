/*
 * Collects objective texts from three component types into the Objectives group, split into title,
 * description, progress-header and success-header subgroups. Each text goes through the base
 * three-argument registration, so it is keyed by itself and null fields are dropped.
 */
namespace WKLocalizationDebugger.Scanners
{
    public class ObjectiveScanner : TranslationScanner
    {
        public ObjectiveScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}

        
        //
        // Scanning

        public override void Scan()
        {
            // One pass per component type; each handler tolerates a null object.
            Scan<CH_RoachCollector>(o => HandleRoachCollector(o));
            Scan<CH_ChallengeCounter>(o => HandleChallengeCounter(o));
            Scan<UT_ObjectiveController>(o => HandleObjectiveController(o));
        }

        public void HandleRoachCollector(CH_RoachCollector roachCollector)
        {
            if (roachCollector == null)
                return;

            // The title is rebuilt from the target count, e.g. bankTarget 25 becomes "BANK 25
            // ROACHES", so each distinct target yields its own key.
            RegisterOriginalText("Objectives", "ObjectiveTitleTemplates", $"BANK {roachCollector.bankTarget} ROACHES");
            RegisterOriginalText("Objectives", "ObjectiveSuccessHeaders", roachCollector.successText);
        }

        public void HandleChallengeCounter(CH_ChallengeCounter challengeCounter)
        {
            if (challengeCounter == null)
                return;
                
            // A counter holds several objectives; each one is registered separately, and a null
            // list is skipped.
            challengeCounter.objectives?.ForEach(i => HandleObjectiveCounter(i));
        }

        public void HandleObjectiveCounter(CH_ChallengeCounter.ObjectiveCounter objectiveCounter)
        {
            if (objectiveCounter == null)
                return;

            RegisterOriginalText("Objectives", "ObjectiveTitleTemplates", objectiveCounter.objectiveTitle);
            RegisterOriginalText("Objectives", "ObjectiveDescriptionTemplates", objectiveCounter.objectiveDesc);
            RegisterOriginalText("Objectives", "ObjectiveProgressHeaderTemplates", objectiveCounter.progressHeaderDesc);
            RegisterOriginalText("Objectives", "ObjectiveSuccessHeaders", objectiveCounter.finishedHeaderDesc);
        }

        public void HandleObjectiveController(UT_ObjectiveController objectiveController)
        {
            if (objectiveController == null)
                return;

            // Uses the same subgroups as the counter objectives, so identical strings from both
            // sources share one key.
            RegisterOriginalText("Objectives", "ObjectiveTitleTemplates", objectiveController.objectiveTitle);
            RegisterOriginalText("Objectives", "ObjectiveDescriptionTemplates", objectiveController.objectiveDesc);
        }
    }
}
