/*
 * Finds every loaded AchievementCollection and, for each achievement flagged to announce,
 * registers its name as a title and its announce text as a description under the Achievements
 * group.
 */
using WKLocalizationDebugger.Localization;
using static CL_AchievementManager;

namespace WKLocalizationDebugger.Scanners;

public class AchievementScanner : TranslationScanner
{
    public AchievementScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        Scan<AchievementCollection>((o) => HandleAchievementCollection(o));
    }

    public void HandleAchievementCollection(AchievementCollection achievementCollection)
    {
        if (achievementCollection == null) return;
        achievementCollection.achievements?.ForEach((i) => HandleAchievement(i));
    }

    public void HandleAchievement(GameAchievement achievement)
    {
        // Achievements that are not announced are skipped whole, so neither their title nor their
        // description is registered.
        if (achievement == null || !achievement.announce) return;
        RegisterOriginalText("Achievements", "AchievementTitles", achievement.name);
        RegisterOriginalText("Achievements", "AchievementDescriptions", achievement.announceText);
    }
}
