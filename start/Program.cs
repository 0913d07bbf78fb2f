// The start: does the host's part for the plug-in. As the game it creates the world's objects, as BepInEx's
// chainloader it loads the plug-ins, and as WKLib and the engine it runs one frame for each command read from
// standard input and prints the frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx;
using BepInEx.Bootstrap;
using Imui.Controls;
using Imui.Core;
using Newtonsoft.Json;
using UnityEngine;
using WKLib.API;

public static class Host
{
    public static readonly ImGui Gui = new();

    /// <summary>Loads the world folder (world.json, Resources/, plugins/) and the plug-ins, with their config files in configFolder.</summary>
    public static void Load(string worldFolder, string configFolder)
    {
        Paths.ConfigPath = configFolder;
        Paths.PluginPath = Path.Combine(worldFolder, "plugins");
        Resources.Root = Path.Combine(worldFolder, "Resources");
        JsonConvert.DeserializeObject<List<UnityEngine.Object>>(File.ReadAllText(Path.Combine(worldFolder, "world.json")),
            new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });

        foreach (var type in new[] { typeof(WKLocalizationLoader.Plugin), typeof(WKLocalizationDebugger.Plugin) })
        {
            var plugin = (BaseUnityPlugin)Activator.CreateInstance(type);
            Chainloader.PluginInfos[type.GetCustomAttribute<BepInPlugin>().GUID] = new PluginInfo { Instance = plugin };
            type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(plugin, null);
        }
    }

    /// <summary>
    /// Runs one frame on a command: "key KEYCODE", "click TARGET", "hover TARGET", "type TARGET=TEXT", or
    /// nothing for a bare frame, where TARGET is a control's number or label. Returns the frame as printed.
    /// </summary>
    public static string Frame(string command)
    {
        var (verb, argument) = command.IndexOf(' ') is int space and > 0 ? (command[..space], command[(space + 1)..]) : (command, "");
        if (verb == "key") UnityEngine.Input.KeysDown.Add(Enum.Parse<KeyCode>(argument));
        else if (verb is "click" or "hover") (Gui.Input.Action, Gui.Input.Target) = (verb, argument);
        else if (verb == "type") (Gui.Input.Action, Gui.Input.Target, Gui.Input.Text) = (verb, argument.Split('=', 2)[0], argument.Split('=', 2).ElementAtOrDefault(1));

        Gui.BeginFrame();
        foreach (var tab in WKLibAPI.Instances.Select(api => api.ModTab).Where(tab => tab != null))
        {
            ImText.Text(Gui, $"Mod list: {tab.DisplayName}");
            tab.DrawSubMenu(Gui);
        }
        foreach (var window in WKLibAPI.Instances.SelectMany(api => api.Windows))
        {
            window.HandleInput(Gui);
            window.Draw(Gui, false);
        }
        var frame = Gui.EndFrame();
        UnityEngine.Input.KeysDown.Clear();
        return string.Join("\n", new[] { frame }.Concat(GameState()));
    }

    /// <summary>What the game was last asked to show.</summary>
    public static IEnumerable<string> GameState()
    {
        yield return $"game: cursor {Cursor.lockState}, player input {(CL_GameManager.gMan?.lockPlayerInput == true ? "locked" : "free")}";
        if (AnnouncementController.instance?.currentClip is AudioClip clip)
            yield return $"game announcement: {clip.name} \"{AnnouncementController.instance.currentSubtitle}\"";
        if (UnityEngine.Object.FindAnyObjectByType<ENV_Radio>()?.aud is { isPlaying: true } radio)
            yield return $"game radio: {radio.clip?.name}";
        if (CL_UIManager.subtitle != null) yield return $"game subtitle: \"{CL_UIManager.subtitle}\"";
        if (UnityEngine.Object.FindAnyObjectByType<HUD_CustomElement_PsychicCommunication>()?.subtitle is string mother)
            yield return $"game mother: \"{mother}\"";
        if (UnityEngine.Object.FindAnyObjectByType<App_DocumentReader>() is { pageText: not null } reader)
            yield return $"game document: page {reader.curPage + 1} of {reader.pages.Count} \"{reader.pageText}\"{(reader.loadedClip != null ? $", clip {reader.loadedClip.name} {reader.loadedClip.length:F2}s" : "")}";
        if ((HandItem_Note.currentActiveNote ?? UnityEngine.Object.FindAnyObjectByType<HandItem_Note>())?.text?.text is string note) yield return $"game note: \"{note}\"";
        if (Gui.TextDrawer.Font != null) yield return $"font: {Gui.TextDrawer.Font.name} ({Gui.TextDrawer.SampleSize})";
    }

    public static void Main(string[] args)
    {
        Load(args.Length > 0 ? args[0] : "stubs/world", args.Length > 1 ? args[1] : Directory.CreateTempSubdirectory("wk-config").FullName);

        int frame = 0;
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.StartsWith('#')) continue;
            Console.WriteLine($"--- frame {++frame}: {line}");
            Console.WriteLine(Host.Frame(line.Trim()));
        }
    }
}
