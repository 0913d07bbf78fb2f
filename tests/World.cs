using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using WKLocalizationDebugger;
using WKLocalizationDebugger.IMGUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The sample world, loaded once by the start's host, and the frames run on it.</summary>
public static class World
{
    public static readonly string ConfigFolder = Directory.CreateTempSubdirectory("wk-test-config").FullName;

    private static readonly Lazy<bool> loaded = new(() =>
    {
        Host.Load(Path.Combine(RepositoryRoot(), "stubs", "world"), ConfigFolder);
        return true;
    });

    public static PluginWindow Window => (PluginWindow)Plugin.Window;

    public static string Frame(string command = "")
    {
        _ = loaded.Value;
        return Host.Frame(command);
    }

    /// <summary>The number of the last control drawn with this label.</summary>
    public static string Control(string frame, string label) =>
        Regex.Matches(frame, @"\[(\d+)\] " + Regex.Escape(label) + "(\n|$)").Last().Groups[1].Value;

    /// <summary>Opens the window on the tab, which reloads it.</summary>
    public static string Show(string tab)
    {
        if (!(Frame().Contains("=== WKLocalizationDebugger"))) Frame("click Open window");
        Frame("click " + tab);
        return Frame();
    }

    /// <summary>Runs every scanner from the Scan tab.</summary>
    public static void ScanAll()
    {
        var frame = Show("Scan");
        Frame("click Select All");
        Frame("click " + Control(frame, "<Scan>"));
    }

    private static string RepositoryRoot([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));
}
