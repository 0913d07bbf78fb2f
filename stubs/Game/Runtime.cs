// Stand-in for the game's running parts that the plug-in's window and previews reach: the game manager's
// cursor and input state, the OS screen and console, and the places that show a line to the player, which keep
// what they were last given so that the host can print it.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class OS_Manager
{
    public static bool inUse;
}

public static class CommandConsole
{
    public static bool visible;

    public static bool IsConsoleVisible() => visible;
}

public class CL_GameManager : MonoBehaviour
{
    public static CL_GameManager gMan;
    public static bool showCursor;

    public bool lockPlayerInput, isPaused, dead;

    public CL_GameManager() => gMan = this;

    /// <summary>A run is under way while a game manager is loaded.</summary>
    public static bool IsInGame() => gMan != null;

    public static bool isDead() => gMan?.dead == true;
}

public static class CL_LocalizationManager
{
    /// <summary>
    /// The line under the key in the Resources/Localization/en file whose "id" is the table, or null.
    /// Never inlined, so that a Harmony patch on it takes effect.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetLocalization(string table, string key)
    {
        return Resources.LoadAll<TextAsset>("Localization/en")
            .Select(asset => JObject.Parse(asset.text))
            .Where(file => (string)file["id"] == table)
            .Select(file => (string)file["lines"]?[key])
            .FirstOrDefault(line => line != null);
    }
}

public class AnnouncementController : MonoBehaviour
{
    public static AnnouncementController instance;

    public AudioClip currentClip;
    public string currentSubtitle;

    public AnnouncementController() => instance = this;

    /// <summary>Plays the clip with its subtitle, the "announcements" line of the clip's name unless one is given.</summary>
    public void StartAnnouncement(AudioClip clip, string subtitle, bool interrupt)
    {
        currentClip = clip;
        currentSubtitle = subtitle ?? CL_LocalizationManager.GetLocalization("announcements", clip?.name);
    }
}

public static class CL_UIManager
{
    public static string subtitle;

    public static void ShowSubtitle(string text, string prefix) => subtitle = prefix + text;
}

public class HUD_CustomElement_PsychicCommunication : MonoBehaviour
{
    public string subtitle;

    public void PlaySubtitle(string text) => subtitle = text;
}

public static class DarkMachineFunctions
{
    public static string ProcessText(string text, bool replaceTags) => text;
}

public class App_DocumentReader : MonoBehaviour
{
    public List<string> pages;
    public int curPage;
    public AudioClip loadedClip;
    public Slider playerSlider;
    public AudioSource audioSource;
    /// <summary>The page on screen.</summary>
    public string pageText;

    public void UpdatePageData() => pageText = pages[curPage];

    public void UpdateButtons() { }
}

public class HandItem_Note : MonoBehaviour
{
    public static HandItem_Note currentActiveNote;

    public TextMeshPro text;
}
