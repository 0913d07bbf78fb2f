// Stand-in for WKLib, the mod library that hosts the plug-in's window and mod-list tab: it keeps what each
// mod registers where the host, which runs the frames, finds it.
using System.Collections.Generic;
using BepInEx.Configuration;
using Imui.Controls;
using Imui.Core;
using UnityEngine;
using WKLib.API.UI;

namespace WKLib.API
{
    public class WKLibAPI
    {
        /// <summary>Every API created, in order.</summary>
        public static readonly List<WKLibAPI> Instances = new();

        public readonly List<WKLibWindow> Windows = new();
        public ModTab ModTab;

        public static WKLibAPI Create(string modName, string modGuid)
        {
            var api = new WKLibAPI();
            Instances.Add(api);
            return api;
        }

        public void AddWindow(WKLibWindow window) => Windows.Add(window);

        public void AddToModList(ModTab tab) => ModTab = tab;
    }
}

namespace WKLib.API.UI
{
    public abstract class WKLibWindow
    {
        public bool isOpen;

        public virtual void HandleInput(ImGui gui) { }

        public abstract void Draw(ImGui gui, bool isRootPanelOpen);
    }

    public abstract class ModTab
    {
        public abstract string DisplayName { get; }

        public abstract void DrawSubMenu(ImGui gui);
    }

    public static class UIUtility
    {
        /// <summary>The entry's key and a text field that edits its value.</summary>
        public static void DrawConfigEntry(this ImGui gui, ConfigEntryBase entry)
        {
            if (entry == null) return;
            ImLayoutUtility.BeginHorizontal(gui, 0f, 0f);
            ImText.Text(gui, entry.Definition.Key);
            var value = entry.GetSerializedValue();
            if (ImTextEdit.TextEdit(gui, ref value, entry.Definition.Key)) entry.SetSerializedValue(value);
            ImLayoutUtility.EndHorizontal(gui);
        }
    }
}

namespace WKLib.API.Input
{
    public static class InputUtility
    {
        public static bool GetKeyDown(KeyCode key) => UnityEngine.Input.GetKeyDown(key);
    }
}
