/*
 * Collects the text of every loaded legacy UI Text, TextMeshPro and TextMeshProUGUI component,
 * inactive ones and loaded prefabs included, under GlobalTexts. The field name records which
 * component type each text came from.
 */
using TMPro;
using UnityEngine.UI;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class GlobalTextScanner : TranslationScanner
{
    public GlobalTextScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        Scan<Text>((o) => HandleText(o));
        Scan<TextMeshPro>((o) => HandleTextMeshPro(o));
        Scan<TextMeshProUGUI>((o) => HandleTextMeshProUGUI(o));
    }

    public void HandleText(Text text)
    {
        if (text == null) return;
        RegisterOriginalText("GlobalTexts", "From'Text'", text.text);
    }
    public void HandleTextMeshPro(TextMeshPro text)
    {
        if (text == null) return;
        RegisterOriginalText("GlobalTexts", "From'TextMeshPro'", text.text);
    }
    public void HandleTextMeshProUGUI(TextMeshProUGUI text)
    {
        if (text == null) return;
        RegisterOriginalText("GlobalTexts", "From'TextMeshProUGUI'", text.text);
    }
}
