using Imui.Controls;
using Imui.Core;

namespace WKLocalizationDebugger.IMGUI.Controls
{
    /// <summary>
    /// Text field for search bars. Text composed through the IME arrives as typed text, since the window
    /// turns IME composition on while it is open.
    /// </summary>
    public static class TextEditWithIMESupport
    {
        /// <summary>
        /// Shows the placeholder while the text is empty, and returns true in the frame the text changed.
        /// </summary>
        public static bool IMETextEdit(ImGui gui, ref string text, string placeholder)
        {
            string lastText = text;
            ImTextEdit.TextEdit(gui, ref text, placeholder);
            return text != lastText;
        }
    }
}
