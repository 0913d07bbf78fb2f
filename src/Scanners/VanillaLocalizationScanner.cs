/*
 * Imports the game's bundled English localization files so their lines appear in the catalog next
 * to scanned text. Each text asset under Resources/Localization/en is parsed as a JSON object: its
 * "id" picks a group and subgroup, and its "lines" map keys to texts. Unlike the other scanners,
 * entries keep the file's own keys.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace WKLocalizationDebugger.Scanners
{
    public class VanillaLocalizationScanner : TranslationScanner
    {
        public VanillaLocalizationScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}

        
        //
        // Scanning

        public override void Scan()
        {
            TextAsset[] textAssets = Resources.LoadAll<TextAsset>("Localization/en");

            if (textAssets == null)
                return;

            Array.ForEach(textAssets, i => HandleLocalizationTextAsset(i));
        }

        public void HandleLocalizationTextAsset(TextAsset textAsset)
        {
            if (textAsset?.text == null)
                return;
            
            // Text that is not a JSON object makes JObject.Parse throw, and nothing here catches
            // it.
            var localizationJson = JObject.Parse(textAsset.text);

            // Assets lacking either "id" or "lines" are skipped; the lines must convert to a
            // string-to-string map.
            if (localizationJson.TryGetValue("id", out var id) && localizationJson.TryGetValue("lines", out var lines))
                HandleLocalizationLines(id.ToString(), lines.ToObject<System.Collections.Generic.Dictionary<string, string>>());
        }

        public void HandleLocalizationLines(string id, System.Collections.Generic.Dictionary<string, string> lines)
        {
            if (id == null || lines == null || lines.Count <= 0)
                return;

            string groupName, subgroupName;
            // Known ids map to fixed names, e.g. "printer" goes to Notes/PrinterTexts and
            // "roachtext" to Notes/RoachTexts, so both share one Notes group; an unknown id names
            // both the group and the subgroup.
            switch(id)
            {
                case "announcements":   (groupName, subgroupName) = ("AnnouncementSubtitles",        "AnnouncementSubtitles");     break;
                case "deathmessages":   (groupName, subgroupName) = ("DeathTexts",                   "DeathMessages");             break;
                case "items":           (groupName, subgroupName) = ("Items",                        "ItemDescriptions");          break;
                case "mother":          (groupName, subgroupName) = ("MotherSubtitles",              "MotherSubtitles");           break;
                case "printer":         (groupName, subgroupName) = ("Notes",                        "PrinterTexts");              break;
                case "recordings":      (groupName, subgroupName) = ("RecordingSubtitles",           "RecordingSubtitles");        break;
                case "roachtext":       (groupName, subgroupName) = ("Notes",                        "RoachTexts");                break;
                case "roachtrader":     (groupName, subgroupName) = ("RoachTraderSubtitles",         "RoachTraderSubtitles");      break;
                case "sound":           (groupName, subgroupName) = ("ClosedCaptionSubtitles",       "ClosedCaptionSubtitles");    break;
                default:                (groupName, subgroupName) = (id,                             id);                          break;
            }

            // Deconstructs each key/value pair; texts are registered as original text under their
            // file key.
            foreach (var (key, text) in lines)
                RegisterOriginalText(groupName, subgroupName, key, text);
        }
    }
}
