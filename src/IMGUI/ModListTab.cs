/*
 * Adds an entry for the plugin to a mod list, whose submenu shows one button that flips the given
 * window's open flag.
 */
using System;
using Imui.Controls;
using WKLib.API.UI;

namespace WKLocalizationDebugger.IMGUI;

public class ModListTab : ModTab
{
    public string PluginName;
    public string OpenWindowLabel;
    public string CloseWindowLabel;

    public WKLibWindow Window;

    public ModListTab(string pluginName, WKLibWindow window)
    {
        PluginName = pluginName;

        OpenWindowLabel = "Open window";
        CloseWindowLabel = "Close window";

        Window = window;
    }

    public override string DisplayName => PluginName;

    public override void DrawSubMenu(Imui.Core.ImGui gui)
    {
        // With no window attached, the submenu draws nothing.
        if (Window is null) return;

        // The label names the action a click will take, so an open window shows the close label.
        string label = Window.isOpen
            ? CloseWindowLabel
            : OpenWindowLabel;

        if (ImButton.Button(gui, label.AsSpan()))
        {
            Window.isOpen = !Window.isOpen;
        }
    }
}
