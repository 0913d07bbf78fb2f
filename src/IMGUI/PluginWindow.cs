/*
 * Implements the plugin's main window: a fixed 800 by 600 window with a tab bar over four tabs,
 * opened and closed by a configured key. Each frame, HandleInput checks the toggle key and routes
 * the preview navigation keys to the Preview tab's selected table. Draw renders the tab bar and
 * the active tab's content. Draw also compares isOpen with the previous frame's value, so on the
 * frame the window opens it frees the cursor and locks player input, and on the frame it closes it
 * restores them. Switching tabs calls the new tab's Update, which reloads that tab's data.
 */
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using Imui.Controls;
using Imui.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using WKLib.API.Input;
using WKLib.API.UI;
using WKLocalizationDebugger.IMGUI.Controls;
using WKLocalizationDebugger.IMGUI.Tabs;

namespace WKLocalizationDebugger.IMGUI;

public class PluginWindow : WKLibWindow
{
    public string WindowName;

    public float WindowWidth;
    public float WindowHeight;

    public bool IsLastFrameOpen;
    public int ActiveTabIndex;

    public ITab ActiveTab;
    public List<ITab> Tabs;
    public List<string> TabNames;

    public PluginWindow()
    {
        isOpen = false;
        IsLastFrameOpen = false;

        WindowName = "WKLocalizationDebugger";

        WindowWidth = 800f;
        WindowHeight = 600f;

        ActiveTabIndex = 0;

        Tabs = new(4)
        {
            new ScanTab(),
            new ExportTab(),
            new PreviewTab(),
            new SettingsTab()
        };
        // Names are read once here, so the tab bar keeps these labels even if a TabName changes
        // later.
        TabNames = Tabs.Select(t => t.TabName).ToList();

        // The window starts on Settings, which is index 3 in the list above, and this call also
        // runs that tab's Update.
        SetActiveTab("Settings");
    }

    public void SetActiveTab(string tabName)
    {
        if (Tabs == null) return;

        int index = Tabs.FindIndex(t => t.TabName == tabName);
        // An unknown name leaves the current tab and index unchanged.
        if (index < 0) return;

        ActiveTabIndex = index;
        UpdateActiveTab();
    }

    public void UpdateActiveTab()
    {
        // Guards against an index outside the list, for example 4 with four tabs, which would
        // throw on the indexer.
        if (Tabs != null && ActiveTabIndex >= 0 && ActiveTabIndex < Tabs.Count)
        {
            ActiveTab = Tabs[ActiveTabIndex];
            ActiveTab?.Update();
        }
    }

    public void ToggleOpen()
    {
        // OSを開いているときは開けない仕様
        if (OS_Manager.inUse) return;

        isOpen = !isOpen;
    }

    public void UnlockInput()
    {
        BaseInput input = EventSystem.current?.currentInputModule?.input;
        if (input is not null) input.imeCompositionMode = IMECompositionMode.On;
        if (input is not null) input.compositionCursorPos = new(20.0f, 50.0f);

        Cursor.lockState = CursorLockMode.None;
        CL_GameManager.showCursor = true;

        CL_GameManager gameManager = CL_GameManager.gMan;
        // Player input is locked while the window is open, so keys typed into the window's fields
        // are not also handled as player input.
        if (gameManager is not null) gameManager.lockPlayerInput = true;
    }

    public void LockInput()
    {
        // OSやコンソールは隠蔽を行わない
        if (OS_Manager.inUse || CommandConsole.IsConsoleVisible()) return;

        BaseInput input = EventSystem.current?.currentInputModule?.input;
        if (input is not null) input.imeCompositionMode = IMECompositionMode.Auto;

        CL_GameManager gameManager = CL_GameManager.gMan;
        if (gameManager is not null) gameManager.lockPlayerInput = false;

        // インゲーム中はカーソルを隠蔽する
        if (CL_GameManager.IsInGame()
            && !CL_GameManager.isDead()
            && !(CL_GameManager.gMan?.isPaused ?? false))
        {
            Cursor.lockState = CursorLockMode.Locked;
            CL_GameManager.showCursor = false;
        }
    }

    public bool IsKeyDown(ConfigEntry<KeyCode> keyConfig)
    {
        // A null config entry counts as not pressed, so a missing option cannot throw.
        return keyConfig != null && InputUtility.GetKeyDown(keyConfig.Value);
    }

    public override void HandleInput(ImGui gui)
    {
        if (IsKeyDown(ConfigManager.ToggleWindowKey))
        {
            ToggleOpen();
        }

        // Every tab is checked, not only the active one, so the preview keys move the preview
        // selection even while another tab is shown.
        Tabs?.ForEach(i => HandleTabInput(i));
    }

    public void HandleTabInput(ITab tab)
    {
        switch (tab)
        {
            case PreviewTab previewTab:
                var previewTable = previewTab.SelectedTable;

                if (IsKeyDown(ConfigManager.PreviewPreviousKey))
                {
                    previewTable?.SelectAboveCell();
                }
                if (IsKeyDown(ConfigManager.PreviewNextKey))
                {
                    previewTable?.SelectBelowCell();
                }
                if (IsKeyDown(ConfigManager.ToggleTranslationKey))
                {
                    previewTable?.ToggleTranslation();
                }
                break;

            default:
                break;
        }
    }

    public override void Draw(ImGui gui, bool isRootPanelOpen)
    {
        // BeginWindow takes isOpen by ref, so closing the window with its own control clears the
        // flag; while OS_Manager.inUse the window is not drawn at all, and EndWindow is only
        // called when BeginWindow returned true.
        if (!OS_Manager.inUse
            && ImWindow.BeginWindow(gui, WindowName, ref isOpen, new(WindowWidth, WindowHeight)))
        {
            DrawTabBar(gui);
            DrawTabContent(gui);

            ImWindow.EndWindow(gui);
        }

        // This runs after drawing, so a close from the window's own control is handled on that
        // same frame, and it runs even while OS_Manager hides the window.
        if (IsLastFrameOpen != isOpen)
        {
            if (isOpen) UnlockInput();
            else LockInput();

            IsLastFrameOpen = isOpen;
        }
    }

    public void DrawTabBar(ImGui gui)
    {
        // Draw returns true when a click changed ActiveTabIndex, and the newly chosen tab is then
        // fetched and updated.
        if (CustomTabBar.Draw(gui, TabNames, ref ActiveTabIndex))
        {
            UpdateActiveTab();
        }
    }

    public void DrawTabContent(ImGui gui)
    {
        ActiveTab?.Draw(gui);
    }
}
