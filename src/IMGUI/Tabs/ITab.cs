using Imui.Controls;
using Imui.Core;

namespace WKLocalizationDebugger.IMGUI.Tabs;

/// <summary>
/// Update and Draw have empty default bodies, so a tab implements only what it needs.
/// </summary>
public interface ITab
{
    /// <summary>
    /// タブ名。
    /// </summary>
    string TabName { get; set; }

    /// <summary>
    /// 状態などを更新します。
    /// </summary>
    void Update() { }

    /// <summary>
    /// IMGUIを描画します。
    /// </summary>
    /// <param name="gui">ImGui context.</param>
    void Draw(ImGui gui) { }
}
