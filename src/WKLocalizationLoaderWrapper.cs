/*
 * Reaches the optional localization loader plugin by reflection. It finds the plugin's assembly
 * through the BepInEx chainloader and resolves module classes by name inside the
 * WKLocalizationLoader.Modules namespace. It turns modules on or off through their static
 * IsEnabled and IsPatched fields, applying Harmony patches when a module is enabled.
 */
using BepInEx.Bootstrap;
using HarmonyLib;
using System;
using System.Reflection;

namespace WKLocalizationDebugger;

public static class WKLocalizationLoaderWrapper
{
    public const string PLUGIN_GUID = "example-author.wk-localization-loader";
    public const BindingFlags MEMBER_FLAGS = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;

    public static Assembly PluginAssembly;

    public static bool TryGetAssembly(out Assembly assembly)
    {
        // The assembly is cached only once it is found; while the loader is absent, each call
        // looks it up again.
        if (PluginAssembly != null)
        {
            assembly = PluginAssembly;
            return true;
        }
        if (Chainloader.PluginInfos.TryGetValue(PLUGIN_GUID, out var pluginInfo))
        {
            assembly = pluginInfo?.Instance?.GetType()?.Assembly;
            PluginAssembly = assembly;
            return assembly != null;
        }
        assembly = null;
        return false;
    }
    public static bool TryGetModuleClass(string moduleName, out Type moduleClass)
    {
        moduleClass = null;
        if (TryGetAssembly(out var assembly))
        {
            // GetType returns null for an unknown module name, which makes the method return
            // false.
            moduleClass = assembly.GetType($"WKLocalizationLoader.Modules.{moduleName}");
        }
        return moduleClass != null;
    }
    public static bool TryGetModuleClassField(string moduleName, string fieldName, out FieldInfo fieldInfo)
    {
        fieldInfo = null;
        if (TryGetModuleClass(moduleName, out var moduleClass))
        {
            fieldInfo = moduleClass.GetField(fieldName, MEMBER_FLAGS);
        }
        return fieldInfo != null;
    }

    public static void EnableModule(string moduleName)
    {
        if (!TryGetModuleClass(moduleName, out var moduleClass)) return;

        // IsEnabled must be a bool field; otherwise the module is neither enabled nor patched.
        var IsEnabledField = moduleClass.GetField("IsEnabled", MEMBER_FLAGS);
        if (IsEnabledField?.FieldType == typeof(bool))
        {
            IsEnabledField.SetValue(null, true);
            ApplyPatch(moduleClass);
        }
    }

    public static void ApplyPatch(Type moduleClass)
    {
        if (moduleClass == null) return;

        var IsPatchedField = moduleClass.GetField("IsPatched", MEMBER_FLAGS);
        // Patching runs only while IsPatched is false, so enabling a module twice patches it once.
        // Either a Harmony class patch or a PatchScriptableObjects call marks it patched.
        if (IsPatchedField?.FieldType == typeof(bool) && !(bool)IsPatchedField.GetValue(null))
        {
            if (moduleClass.GetCustomAttribute<HarmonyPatch>() != null)
            {
                // The Harmony instance uses the loader's GUID as its ID.
                var harmony = new Harmony(PLUGIN_GUID);
                harmony.CreateClassProcessor(moduleClass).Patch();
                IsPatchedField.SetValue(null, true);
            }

            var PatchScriptableObjectsMethod = moduleClass.GetMethod("PatchScriptableObjects", MEMBER_FLAGS);
            if (PatchScriptableObjectsMethod != null)
            {
                PatchScriptableObjectsMethod.Invoke(null, null);
                IsPatchedField.SetValue(null, true);
            }
        }
    }

    public static void DisableModule(string moduleName)
    {
        if (TryGetModuleClassField(moduleName, "IsEnabled", out var IsEnabledField) && IsEnabledField?.FieldType == typeof(bool))
        {
            // Only the flag changes; patches already applied stay in place and IsPatched is left
            // as it is.
            IsEnabledField.SetValue(null, false);
        }
    }
}
