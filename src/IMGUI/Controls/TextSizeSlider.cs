using Imui.Controls;
using Imui.Core;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    /// <summary>
    /// Slider for the text size that the window's controls draw with.
    /// </summary>
    public static class TextSizeSlider
    {
        public static float MinTextSize = 8f;
        public static float MaxTextSize = 32f;

        public static void Draw(ImGui gui)
        {
            ImSlider.Slider(gui, ref gui.Style.Layout.TextSize, MinTextSize, MaxTextSize);
        }
    }
}
