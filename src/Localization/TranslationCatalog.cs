/*
 * Keeps a list of translation groups and routes each registration to its group by name, creating
 * the group the first time that name is used. Groups stay in TranslationGroups in the order they
 * were first registered, and the exporter walks them in that order. Subgroup names, keys and texts
 * are passed on unchanged to TranslationGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WKLocalizationDebugger.Localization
{
    public class TranslationCatalog
    {
        /// <summary>
        /// Null until the first group is created; readers here treat null and empty alike.
        /// </summary>
        public List<TranslationGroup> TranslationGroups;


        /// <summary>
        /// Returns the existing group with this exact name or appends a new one, so repeated calls
        /// with one name yield the same instance.
        /// </summary>
        public TranslationGroup CreateOrGetTranslationGroup(string groupName)
        {
            if (!TryGetTranslationGroup(groupName, out var translationGroup))
            {
                translationGroup = new TranslationGroup(groupName);
                
                if (TranslationGroups == null)
                    TranslationGroups = new List<TranslationGroup>();

                TranslationGroups.Add(translationGroup);
            }

            return translationGroup;
        }

        public bool TryGetTranslationGroup(string groupName, out TranslationGroup translationGroup)
        {
            translationGroup = null;

            if (TranslationGroups == null || TranslationGroups.Count <= 0)
                return false;
            
            // Linear search for the first non-null group whose name matches by ordinal,
            // case-sensitive string equality; null entries are skipped.
            var translationGroupIndex = TranslationGroups.FindIndex(g => g != null && g.GroupName == groupName);

            if (translationGroupIndex < 0)
                return false;
            
            translationGroup = TranslationGroups[translationGroupIndex];
                
            return true;
        }

        /// <summary>
        /// Flattens the groups into one entry per subgroup named "Group.Subgroup", e.g. group Perks
        /// with subgroup PerkTitles gives "Perks.PerkTitles"; subgroups whose Translations list is
        /// null are left out.
        /// </summary>
        public List<(string name, List<Translation> translations)> GetAllTranslations()
        {
            return (TranslationGroups ?? new List<TranslationGroup>())
				.SelectMany(g => g.TranslationSubgroups ?? new List<TranslationSubgroup>(), (g, s) => new { g, s })
				.Where(e => e.s.Translations != null)
				.Select(e => (e.g.GroupName + "." + e.s.SubgroupName, e.s.Translations))
				.ToList();
        }

        public void RegisterOriginalText(string groupName, string subgroupName, string key, string originalText)
        {
            var translationGroup = CreateOrGetTranslationGroup(groupName);
            translationGroup.RegisterOriginalText(subgroupName, key, originalText);
        }

        public void RegisterTranslatedText(string groupName, string subgroupName, string key, string translatedText)
        {
            var translationGroup = CreateOrGetTranslationGroup(groupName);
            translationGroup.RegisterTranslatedText(subgroupName, key, translatedText);
        }

        public void RegisterTranslation(string groupName, string subgroupName, Translation translation)
        {
            if (translation == null)
                return;

            var translationGroup = CreateOrGetTranslationGroup(groupName);
            translationGroup.RegisterTranslation(subgroupName, translation);
        }
    }
}
