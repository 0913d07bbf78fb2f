/*
 * Holds four fixed RGBA colors as static properties that code elsewhere in the assembly may
 * reassign through their internal setters.
 */
using UnityEngine;

namespace WKLocalizationDebugger.IMGUI;

public static class ColorPalette
{
    public static Color32 White { get; internal set; } = new(255, 255, 255, 255);
    public static Color32 LightGreen { get; internal set; } = new(144, 238, 144, 255);
    public static Color32 CornflowerBlue { get; internal set; } = new(100, 149, 237, 255);
    public static Color32 Gold { get; internal set; } = new(255, 215, 0, 255);
}
