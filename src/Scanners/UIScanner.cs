/*
 * Registers assorted interface and world text found on scanned components: menu page titles,
 * tooltips, game mode prefixes, score screen stats, counters, badges, hover hints, popup ads,
 * radio stations, core eraser screens and death tips. Each handler writes to a fixed group and
 * subgroup, keyed by the text itself, with null text skipped. The color settings set is read from
 * the settings manager rather than found by a scan.
 */
namespace WKLocalizationDebugger.Scanners
{
    public class UIScanner : TranslationScanner
    {
        public UIScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}


        //
        // Scanning

        public override void Scan()
        {
            // Passes run in this order, which also fixes the order in which any new groups are
            // appended to the catalog.
            Scan<UI_Page>(o => HandlePage(o));
            Scan<OS_Tooltip>(o => HandleTooltip(o));
            // This step is not a scan: the color set comes straight from SettingsManager, and a
            // null set is skipped.
            HandleColorSettingsSet(SettingsManager.GetColorSettingsSet());
            Scan<UI_GamemodeText>(o => HandleGamemodeText(o));
            Scan<UT_StatText>(o => HandleStatText(o));
            Scan<UT_RoachTextCounter>(o => HandleRoachTextCounter(o));
            Scan<UI_ObjectiveViewer>(o => HandleObjectiveViewer(o));
            Scan<UT_BadgeGiver>(o => HandleBadgeGiver(o));
            Scan<UT_HoverInfo>(o => HandleHoverInfo(o));
            Scan<ENV_PopupAd_Template>(o => HandlePopupAd(o));
            Scan<ENV_RadioStation>(o => HandleRadioStation(o));
            Scan<Sequence_Core_Eraser>(o => HandleCoreEraserSequence(o));
            Scan<TipList>(o => HandleTipList(o));
        }

        public void HandlePage(UI_Page page)
        {
            if (page == null)
                return;
            
            RegisterOriginalText("MainMenu", "PageTitles", page.title);
        }

        public void HandleTooltip(OS_Tooltip tooltip)
        {
            if (tooltip == null)
                return;

            RegisterOriginalText("QuietOS", "Tooltips", tooltip.tip);
        }

        public void HandleColorSettingsSet(ColorSettingsSet colorSettingsSet)
        {
            if (colorSettingsSet == null)
                return;

            colorSettingsSet.colorSettings?.ForEach(i => HandleColorSetting(i));
        }

        public void HandleColorSetting(ColorSetting colorSetting)
        {
            if (colorSetting == null)
                return;

            RegisterOriginalText("MainMenu", "ShimmerColorTitles", colorSetting.title);
        }

        public void HandleGamemodeText(UI_GamemodeText gamemodeText)
        {
            if (gamemodeText == null)
                return;

            RegisterOriginalText("Gamemodes", "GamemodeTextPrefixes", gamemodeText.append);
        }

        public void HandleStatText(UT_StatText statText)
        {
            if (statText == null)
                return;

            RegisterOriginalText("ScoreScreen", "StatDefaultTexts", statText.defaultText);
            // Builds a template from the prefix and a literal {value} placeholder, e.g. prefix
            // "Depth: " gives "Depth: {value}"; a null prefix gives just "{value}".
            RegisterOriginalText("ScoreScreen", "StatTextTemplates", $"{statText.textPrefix}{{value}}");
        }

        public void HandleRoachTextCounter(UT_RoachTextCounter roachTextCounter)
        {
            if (roachTextCounter == null)
                return;

            // The format string itself is the key, placeholders included.
            RegisterOriginalText("GameplayTexts", "RoachCounterTemplates", roachTextCounter.textFormat);
        }

        public void HandleObjectiveViewer(UI_ObjectiveViewer objectiveViewer)
        {
            if (objectiveViewer == null)
                return;

            // The title is taken from a text component; when that reference is null, the
            // conditional access yields null and nothing is registered.
            RegisterOriginalText("Objectives", "ObjectiveViewerTitleTemplates", objectiveViewer.objectiveViewerTitle?.text);
        }

        public void HandleBadgeGiver(UT_BadgeGiver badgeGiver)
        {
            if (badgeGiver == null)
                return;

            RegisterOriginalText("GameplayTexts", "BadgeTitles", badgeGiver.badgeText);
        }

        public void HandleHoverInfo(UT_HoverInfo hoverInfo)
        {
            if (hoverInfo == null)
                return;

            RegisterOriginalText("GameplayTexts", "InteractionHints", hoverInfo.infoText);
        }

        public void HandlePopupAd(ENV_PopupAd_Template popup)
        {
            if (popup == null)
                return;

            // The ad description is filed as a title in the Perks group.
            RegisterOriginalText("Perks", "PopupAdTitles", popup.description);
        }
        
        public void HandleRadioStation(ENV_RadioStation radioStation)
        {
            if (radioStation == null)
                return;

            RegisterOriginalText("GameplayTexts", "RadioStationNames", radioStation.stationName);
            // The station name is registered even when none of its tracks are.
            radioStation.tracks?.ForEach(i => HandleRadioTrack(i));
        }

        public void HandleRadioTrack(ENV_RadioStation.RadioTrack radioTrack)
        {
            // Tracks whose name is hidden are skipped.
            if (radioTrack == null || !radioTrack.showTrackName)
                return;
            
            RegisterOriginalText("GameplayTexts", "RadioTrackNames", radioTrack.trackName);
        }

        public void HandleCoreEraserSequence(Sequence_Core_Eraser sequence)
        {
            if (sequence == null)
                return;

            sequence.progressEvents?.ForEach(i => HandleCoreEraserSequenceEvent(i));
        }

        public void HandleCoreEraserSequenceEvent(Sequence_Core_Eraser.ProgressEvent sequenceEvent)
        {
            if (sequenceEvent == null)
                return;

            // Each progress event contributes its on-screen text.
            RegisterOriginalText("GameplayTexts", "CoreEraserSequenceTexts", sequenceEvent.screenText);
        }

        public void HandleTipList(TipList tipList)
        {
            if (tipList == null)
                return;

            // Each tip is keyed by its own text.
            tipList.tips?.ForEach(i => RegisterOriginalText("DeathTexts", "DeathTips", i));
        }
    }
}
