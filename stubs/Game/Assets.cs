// Stand-in for the game's own classes that hold its texts (its assets and scene components): the fields the
// scanners read, filled from the host's world file, and the lookups the game computes over what is loaded.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class WKAssetDatabase : ScriptableObject
{
    public List<M_Gamemode> gamemodeAssets;
    public List<M_Region> regionAssets;
    public List<M_Subregion> subRegionAssets;
    public List<M_Level.LevelAssetHolder> levelAssets;
    public List<Perk> perkAssets;
    public List<OS_DiskData> diskData;
    public List<SessionEvent> sessionEvents;
}

public static class CL_AssetManager
{
    private static WKAssetDatabase combined;

    /// <summary>One database holding the lists of every loaded database.</summary>
    public static WKAssetDatabase GetFullCombinedAssetDatabase()
    {
        var loaded = Resources.FindObjectsOfTypeAll<WKAssetDatabase>().Where(d => d != combined).ToList();
        Object.Destroy(combined);
        combined = new WKAssetDatabase
        {
            gamemodeAssets = loaded.SelectMany(d => d.gamemodeAssets ?? new()).ToList(),
            regionAssets = loaded.SelectMany(d => d.regionAssets ?? new()).ToList(),
            subRegionAssets = loaded.SelectMany(d => d.subRegionAssets ?? new()).ToList(),
            levelAssets = loaded.SelectMany(d => d.levelAssets ?? new()).ToList(),
            perkAssets = loaded.SelectMany(d => d.perkAssets ?? new()).ToList(),
            diskData = loaded.SelectMany(d => d.diskData ?? new()).ToList(),
            sessionEvents = loaded.SelectMany(d => d.sessionEvents ?? new()).ToList(),
        };
        return combined;
    }
}

public class CL_AchievementManager
{
    public class AchievementCollection : ScriptableObject
    {
        public List<GameAchievement> achievements;
    }
}

public class GameAchievement : ScriptableObject
{
    public bool announce;
    public string announceText;
}

public class ENV_Radio : MonoBehaviour
{
    public bool useRadioStation;
    public string subtitleOnPlay;
    public AudioClip radioClip;
    public AudioSource aud;
}

public static class CL_CosmeticManager
{
    public static List<Cosmetic_HandItem> cosmeticHands => Resources.FindObjectsOfTypeAll<Cosmetic_HandItem>().ToList();
    public static List<Cosmetic_Item> cosmeticItems => Resources.FindObjectsOfTypeAll<Cosmetic_Item>().ToList();
}

public class Cosmetic_Info
{
    public string description;
}

public class Cosmetic_HandItem : ScriptableObject
{
    public class Cosmetic_HandItem_Data
    {
        public class ColorPalette
        {
            public string title;
        }

        public List<ColorPalette> palettes;
    }

    public Cosmetic_Info cosmeticInfo;
    public Cosmetic_HandItem_Data cosmeticData;
}

public class Cosmetic_Item : ScriptableObject
{
    public Cosmetic_Info cosmeticInfo;
}

public class FacilityUpgrade : ScriptableObject
{
    public string cardName, description, unlockDesc;
}

public class M_Gamemode : ScriptableObject
{
    public string gamemodeName, capsuleName, unlockHint, modeDescription, newGameText, introText;
    public bool useCustomCapsuleName;
    public GamemodeModule gamemodeModule;
    public List<GamemodeSetting> gamemodeSettings;
}

public class GamemodeModule { }

public class GamemodeModule_Challenge : GamemodeModule
{
    public class Medal
    {
        public string medalTitle;
    }

    public List<Medal> medals;
    public string medalAppend;
}

public class GamemodeSetting
{
    public string title, description, nameAppend;
}

public class Item
{
    public List<string> data;
    public List<Item_Data> dataModules;
}

public class Item_Data { }

public class Item_Data_Text_Single : Item_Data
{
    public string text;
}

public class Item_Data_Text_Random : Item_Data
{
    public List<string> strings;
}

public class Item_Object : MonoBehaviour
{
    public Item itemData;
}

public class UT_SpawnEntityByID : MonoBehaviour
{
    public List<string> entityData;
}

public class SpawnTable : ScriptableObject
{
    public class SpawnTableAsset
    {
        public List<string> data;
    }

    public List<SpawnTableAsset> spawnList;
}

public class ItemPrinterRecipe : ScriptableObject
{
    public string cardName, panelSnippet, description, unlockDesc;
}

public class M_Region : ScriptableObject
{
    public string introText;
}

public class M_Subregion : ScriptableObject
{
    public string introText;
}

public class M_Level : MonoBehaviour
{
    public class LevelAssetHolder
    {
        public M_Level level;
    }

    public string introText, saveName;
}

public class UT_ZoneTitler : MonoBehaviour
{
    public string region, subRegion;
}

public class CH_RoachCollector : MonoBehaviour
{
    public int bankTarget;
    public string successText;
}

public class CH_ChallengeCounter : MonoBehaviour
{
    public class ObjectiveCounter
    {
        public string objectiveTitle, objectiveDesc, progressHeaderDesc, finishedHeaderDesc;
    }

    public List<ObjectiveCounter> objectives;
}

public class UT_ObjectiveController : MonoBehaviour
{
    public string objectiveTitle, objectiveDesc;
}

public class Perk : ScriptableObject
{
    public string title, description, flavorText;
    public List<PerkModule> modules;
}

public class PerkModule { }

public class PerkModule_MassProximityEffect : PerkModule
{
    public string enterProximityText;
}

public class ProgressionUnlock : ScriptableObject
{
    public string id, unlockLogDescription, unlockTitle, unlockDescription, unlockHint, progressionString;
    public bool showProgression;
}

public class OS_Computer_Interface : MonoBehaviour
{
    public string computerID;
}

public class OS_DiskData : ScriptableObject
{
    public enum DiskDataType { DISK, DISK_CHOICE }

    public class DiskDataSelector
    {
        public List<OS_Filesystem.FileInfo> files;
    }

    public string diskName;
    public DiskDataType type;
    public OS_DiskData chosenDisk;
    public List<OS_DiskData> randomDisks;
    public bool useRandomSelector;
    public List<OS_Filesystem.FileInfo> files;
    public List<DiskDataSelector> diskDataSelectors;
    public int selectedDisk;
}

public class OS_Filesystem
{
    public class FileInfo
    {
        public enum fileType { FOLDER, DOCUMENT, DOCUMENT_NONTEXT, IMAGE }

        public string name, data;
        public fileType type;
        public List<FileInfo> children;
        public TextAsset textAssetData;
    }
}

public class UT_ScrawlEffect : MonoBehaviour
{
    public string playScrawl;
}

public class DEN_EngravedDoor : MonoBehaviour
{
    public List<string> headerStrings;
}

public class SessionEvent : ScriptableObject
{
    public List<SessionEventModule> modules;
}

public class SessionEventModule { }

public class SessionEventModule_TextEvent : SessionEventModule
{
    public bool randomLines;
    public string playScrawl;
    public List<string> lines;
}

public class SessionEventModule_ModuleSequencer : SessionEventModule
{
    public class SequenceEvent
    {
        public List<SessionEventModule> modules;
    }

    public List<SequenceEvent> sequenceEvents;
}

public class SessionEventModule_AddModuleAfterTrigger : SessionEventModule
{
    public List<SessionEventModule> modules;
}

public class SessionEventModule_CameraDirectionCheck : SessionEventModule
{
    public List<SessionEventModule> modulesOnCheck;
}

public class Trinket : ScriptableObject
{
    public string title, description, flavorText;
}

public class UI_Page : MonoBehaviour
{
    public string title;
}

public class OS_Tooltip : MonoBehaviour
{
    public string tip;
}

public class ColorSetting
{
    public string title;
}

public class ColorSettingsSet : ScriptableObject
{
    public List<ColorSetting> colorSettings;
}

public static class SettingsManager
{
    /// <summary>The loaded set of colour settings.</summary>
    public static ColorSettingsSet GetColorSettingsSet() => Object.FindAnyObjectByType<ColorSettingsSet>();
}

public class UI_GamemodeText : MonoBehaviour
{
    public string append;
}

public class UT_StatText : MonoBehaviour
{
    public string defaultText, textPrefix;
}

public class UT_RoachTextCounter : MonoBehaviour
{
    public string textFormat;
}

public class UI_ObjectiveViewer : MonoBehaviour
{
    public TextMeshProUGUI objectiveViewerTitle;
}

public class UT_BadgeGiver : MonoBehaviour
{
    public string badgeText;
}

public class UT_HoverInfo : MonoBehaviour
{
    public string infoText;
}

public class ENV_PopupAd_Template : MonoBehaviour
{
    public string description;
}

public class ENV_RadioStation : MonoBehaviour
{
    public class RadioTrack
    {
        public bool showTrackName;
        public string trackName;
    }

    public string stationName;
    public List<RadioTrack> tracks;
}

public class Sequence_Core_Eraser : MonoBehaviour
{
    public class ProgressEvent
    {
        public string screenText;
    }

    public List<ProgressEvent> progressEvents;
}

public class TipList : ScriptableObject
{
    public List<string> tips;
}
