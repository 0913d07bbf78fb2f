/*
 * BepInEx entry point that declares two hard dependencies and the optional localization loader as
 * a soft one. It builds the API handle, window and mod-list tab in static initializers. In Awake
 * it sets up configuration, translation state and scanners, then registers the window and tab.
 */
using BepInEx;
using BepInEx.Logging;
using UnityEngine;
using WKLib.API;
using WKLib.API.UI;
using WKLocalizationDebugger.IMGUI;

namespace WKLocalizationDebugger;

[BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
[BepInDependency("com.prideunique.imuibepinex", BepInDependency.DependencyFlags.HardDependency)]
[BepInDependency("com.monksilly.WKLib", BepInDependency.DependencyFlags.HardDependency)]
[BepInDependency("example-author.wk-localization-loader", BepInDependency.DependencyFlags.SoftDependency)]
public class Plugin : BaseUnityPlugin
{
    public const string PLUGIN_GUID = "example-author.wk-localization-debugger";
    public const string PLUGIN_NAME = "WKLocalizationDebugger";
    public const string PLUGIN_VERSION = "0.3.0";

    public static new ManualLogSource Logger;

    public static WKLibAPI WKLibAPI = WKLibAPI.Create(PLUGIN_NAME, PLUGIN_GUID);
    public static WKLibWindow Window = new PluginWindow();
    public static ModTab Tab = new ModListTab(PLUGIN_NAME, Window);

    private void Awake()
    {
        Logger = base.Logger;

        ConfigManager.Initialize(this);
        // TranslationManager must come before ScannerManager, because ScannerManager reads Catalog
        // once and hands it to every translation scanner; in the reverse order each scanner would
        // get a null catalog.
        TranslationManager.Initialize();
        ScannerManager.Initialize();

        WKLibAPI.AddWindow(Window);
        WKLibAPI.AddToModList(Tab);
    }
}
