// Stand-in for BepInEx, the plug-in loader that hosts the plug-in in the game: attributes, the plug-in base
// with its config and logger, config entries kept in <GUID>.cfg, and the chainloader's list of plug-ins.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    public static class Paths
    {
        /// <summary>The folders the host names for config files and for plug-ins.</summary>
        public static string ConfigPath = "config";
        public static string PluginPath = "plugins";
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string GUID { get; }
        public string Name { get; }

        /// <summary>
        /// Version is dropped in this stub, while BepInEx keeps it as the attribute's Version
        /// property.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) => (this.GUID, this.Name) = (GUID, Name);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public enum DependencyFlags { HardDependency = 1, SoftDependency = 2 }

        /// <summary>
        /// The GUID and flags are ignored in this stub, while BepInEx keeps them as properties of
        /// the attribute.
        /// </summary>
        public BepInDependency(string DependencyGUID, DependencyFlags Flags) { }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        public ConfigFile Config { get; }
        public ManualLogSource Logger { get; }

        protected BaseUnityPlugin()
        {
            var info = GetType().GetCustomAttribute<BepInPlugin>();
            Config = new ConfigFile(Path.Combine(Paths.ConfigPath, info.GUID + ".cfg"));
            Logger = new ManualLogSource(info.Name);
        }
    }

    public class PluginInfo
    {
        public BaseUnityPlugin Instance { get; set; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        /// <summary>The loaded plug-ins by GUID.</summary>
        public static Dictionary<string, PluginInfo> PluginInfos { get; } = new();
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        /// <summary>
        /// The name is dropped and there are no log methods in this stub, unlike BepInEx, whose
        /// source keeps its name and writes log lines.
        /// </summary>
        public ManualLogSource(string sourceName) { }
    }
}

namespace BepInEx.Configuration
{
    /// <summary>
    /// Settings kept in a file of "[Section]" headers and "Key = Value" lines; every change of a value
    /// writes the file again, so a setting survives a restart.
    /// </summary>
    public class ConfigFile
    {
        public string ConfigFilePath { get; }

        private readonly List<ConfigEntryBase> entries = new();
        private readonly Dictionary<(string, string), string> savedValues = new();

        public ConfigFile(string configPath)
        {
            ConfigFilePath = configPath;
            if (!File.Exists(configPath)) return;

            string section = "";
            foreach (var line in File.ReadAllLines(configPath).Select(l => l.Trim()))
            {
                if (line.StartsWith('[') && line.EndsWith(']')) section = line[1..^1];
                else if (line.IndexOf('=') is int equals and > 0) savedValues[(section, line[..equals].Trim())] = line[(equals + 1)..].Trim();
            }
        }

        /// <summary>
        /// This stub ignores the description and gives a key bound twice a second entry, while
        /// BepInEx writes the description into the file and returns the entry already bound.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var entry = new ConfigEntry<T>(this, new ConfigDefinition(section, key), defaultValue);
            if (savedValues.TryGetValue((section, key), out var saved)) entry.SetSerializedValue(saved);
            entries.Add(entry);
            Save();
            return entry;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(ConfigFilePath)));
            var lines = entries.GroupBy(e => e.Definition.Section)
                .SelectMany(s => s.Select(e => $"{e.Definition.Key} = {e.GetSerializedValue()}").Prepend($"[{s.Key}]").Append(""));
            File.WriteAllLines(ConfigFilePath, lines);
        }
    }

    public class ConfigDefinition
    {
        public string Section { get; }
        public string Key { get; }

        public ConfigDefinition(string section, string key) => (Section, Key) = (section, key);
    }

    public abstract class ConfigEntryBase
    {
        public ConfigFile ConfigFile { get; }
        public ConfigDefinition Definition { get; }
        public Type SettingType { get; }
        public abstract object BoxedValue { get; set; }

        protected ConfigEntryBase(ConfigFile configFile, ConfigDefinition definition, Type settingType) =>
            (ConfigFile, Definition, SettingType) = (configFile, definition, settingType);

        public string GetSerializedValue() => TypeDescriptor.GetConverter(SettingType).ConvertToInvariantString(BoxedValue);

        /// <summary>A text that doesn't convert to the setting's type leaves the value as it was.</summary>
        public void SetSerializedValue(string value)
        {
            try { BoxedValue = TypeDescriptor.GetConverter(SettingType).ConvertFromInvariantString(value); }
            catch (Exception e) when (e is FormatException or ArgumentException) { }
        }
    }

    public class ConfigEntry<T> : ConfigEntryBase
    {
        private T value;

        public ConfigEntry(ConfigFile configFile, ConfigDefinition definition, T defaultValue)
            : base(configFile, definition, typeof(T)) => value = defaultValue;

        public T Value
        {
            get => value;
            set { this.value = value; ConfigFile.Save(); }
        }

        public override object BoxedValue { get => Value; set => Value = (T)value; }
    }
}
