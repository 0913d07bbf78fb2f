/*
 * Writes the catalog to disk as one indented JSON file per group, named after the group. Export
 * walks catalog, group, subgroup and translation in turn. At every level, null or empty input
 * yields null or nothing, so empty branches are pruned and a group with no usable text writes no
 * file at all. Each translation is written as its translated text, with the original text as a
 * fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace WKLocalizationDebugger.Localization
{
    public class TranslationExporter
    {
        public JsonSerializerSettings JsonSettings;


        //
        // Construct/Destruct

        public TranslationExporter()
        {
            // Produces indented output, drops null members and emits no type names; the default
            // naming strategy keeps dictionary keys exactly as registered.
            JsonSettings = new JsonSerializerSettings()
            {
                ContractResolver            = new DefaultContractResolver { NamingStrategy = new DefaultNamingStrategy() },
                Formatting                  = Formatting.Indented,
                TypeNameHandling            = TypeNameHandling.None,
                NullValueHandling           = NullValueHandling.Ignore,
                MissingMemberHandling       = MissingMemberHandling.Ignore,
                ReferenceLoopHandling       = ReferenceLoopHandling.Ignore
            };
        }

        public void ExportTranslationCatalog(TranslationCatalog translationCatalog, string exportFolder)
        {
            // The folder must already exist; otherwise nothing is created and nothing is written.
            if (translationCatalog == null || string.IsNullOrWhiteSpace(exportFolder) || !Directory.Exists(exportFolder))
                return;

            var translationGroupList = translationCatalog.TranslationGroups;

            if (translationGroupList == null || translationGroupList.Count <= 0)
                return;
            
            foreach (var translationGroup in translationGroupList)
                ExportTranslationGroup(translationGroup, exportFolder);
        }

        public void ExportTranslationGroup(TranslationGroup translationGroup, string exportFolder)
        {
            if (translationGroup == null || string.IsNullOrWhiteSpace(exportFolder) || !Directory.Exists(exportFolder) || JsonSettings == null)
                return;
                
            var objectToExport = DumpTranslationGroup(translationGroup);

            if (objectToExport == null)
                return;

            string json = JsonConvert.SerializeObject(objectToExport, JsonSettings);
            
            string fileName = $"{translationGroup.GroupName}.json";
            string filePath = Path.Combine(exportFolder, fileName);

            // Overwrites any existing file of the same name; e.g. group Perks goes to Perks.json
            // in the export folder.
            File.WriteAllText(filePath, json);
        }

        public Dictionary<string, object> DumpTranslationGroup(TranslationGroup translationGroup)
        {
            if (translationGroup == null)
                return null;

            var translationSubgroupList = translationGroup.TranslationSubgroups;

            if (translationSubgroupList == null || translationSubgroupList.Count <= 0)
                return null;

            // Maps each subgroup name to its dump; a later subgroup with the same name replaces an
            // earlier entry.
            var groupDump = new Dictionary<string, object>();
            
            foreach (var translationSubgroup in translationSubgroupList)
            {
                string key = translationSubgroup?.SubgroupName;

                if (key == null)
                    continue;

                var dump = DumpTranslationSubgroup(translationSubgroup);

                if (dump == null)
                    continue;

                groupDump[key] = dump;
            }

            return (groupDump.Count > 0) ? groupDump : null;
        }

        public object DumpTranslationSubgroup(TranslationSubgroup translationSubgroup)
        {
            if (translationSubgroup == null)
                return null;

            var translationList = translationSubgroup.Translations;

            if (translationList == null || translationList.Count <= 0)
                return null;
            
            // A subgroup holding exactly one translation with a null key is written as a bare
            // string instead of an object, e.g. "PerkTitles": "text" rather than "PerkTitles": {
            // "key": "text" }.
            if (translationList.Count == 1)
            {
                var translation = translationList[0];

                if (translation != null && translation.Key == null)
                    return DumpTranslation(translation);
            }
            
            // Otherwise entries map key to text; null-keyed entries are dropped here, and a
            // repeated key keeps the last text.
            var subgroupDump = new Dictionary<string, string>();
            
            foreach (var translation in translationList)
            {
                string key = translation?.Key;
                
                if (key == null)
                    continue;

                string dump = DumpTranslation(translation);

                if (dump == null)
                    continue;

                subgroupDump[key] = dump;
            }

            return (subgroupDump.Count > 0) ? subgroupDump : null;
        }

        public string DumpTranslation(Translation translation)
        {
            // Prefers the translation and falls back to the original; the result is null when both
            // are null, which makes callers skip the entry.
            return translation?.TranslatedText ?? translation?.OriginalText;
        }
    }
}
