/*
 * Stores one subgroup's translations in a list, kept in insertion order, plus a dictionary by key
 * for faster lookup. Every register method goes through a key lookup first, so a repeated key
 * updates the stored Translation in place instead of adding a second entry. Lookup tries the
 * dictionary first and falls back to a linear search of the list, which also finds entries with a
 * null key or entries added to the list directly. RebuildLookupTable recreates the dictionary from
 * the list after such outside changes.
 */
using System.Collections.Generic;
using System.Linq;

namespace WKLocalizationDebugger.Localization;

/// <summary>
/// コレクション上のトランスレーションサブグループ。
/// </summary>
public class TranslationSubgroup
{
    /// <summary>
    /// このトランスレーショングループの名前。
    /// </summary>
    public string SubgroupName;

    /// <summary>
    /// このトランスレーショングループの翻訳のリスト。
    /// </summary>
    public List<Translation> Translations;

    /// <summary>
    /// お互いを登録するための辞書。
    /// </summary>
    public Dictionary<string, Translation> TranslationLookupTable;

    public TranslationSubgroup(string subgroupName)
    {
        SubgroupName = subgroupName;
        // The dictionary stays null here and is created on the first insert with a non-null key.
        Translations = new();
    }

    /// <summary>
    /// キーで翻訳を作成または取得します。
    /// </summary>
    public Translation CreateOrGetTranslation(string key)
    {
        if (!TryGetTranslation(key, out var translation))
        {
            translation = new(key, null, null);

            Translations ??= new();
            Translations.Add(translation);

            // A null key is kept in the list only, because a dictionary key cannot be null.
            if (key != null)
            {
                TranslationLookupTable ??= new();
                TranslationLookupTable[key] = translation;
            }
        }

        return translation;
    }

    /// <summary>
    /// キーで翻訳の取得を試みます。
    /// </summary>
    public bool TryGetTranslation(string key, out Translation translation)
    {
        translation = null;

        // A dictionary hit that maps to null falls through to the list search.
        if (key != null && TranslationLookupTable != null && TranslationLookupTable.TryGetValue(key, out translation))
        {
            if (translation != null)
            {
                return true;
            }
        }

        if (Translations != null && Translations.Count > 0)
        {
            // This linear search also runs on every dictionary miss; with a null key it returns
            // the first entry whose Key is null.
            int index = Translations.FindIndex(t => t != null && t.Key == key);
            if (index >= 0)
            {
                translation = Translations[index];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 辞書を再構築します。
    /// </summary>
    public void RebuildLookupTable()
    {
        if (Translations == null || Translations.Count == 0) return;

        // ToDictionary throws if two entries share a key, and an empty or null list returns early,
        // leaving the existing dictionary as it is.
        TranslationLookupTable = Translations.Where(t => t?.Key != null).ToDictionary(t => t.Key, t => t);
    }

    /// <summary>
    /// 指定したキーにオリジナルのテキストを登録します。
    /// </summary>
    /// <remarks>
    /// 既存のテキストは新しいテキストで上書きされます。
    /// </remarks>
    /// <param name="key">The target translation key.</param>
    /// <param name="originalText">The original text.</param>
    public void RegisterOriginalText(string key, string originalText)
    {
        Translation translation = CreateOrGetTranslation(key);
        translation.OriginalText = originalText;
    }

    /// <summary>
    /// 指定したキーに翻訳を登録します。
    /// </summary>
    /// <remarks>
    /// 既存のテキストは新しいテキストで上書きされます。
    /// </remarks>
    /// <param name="key">The target translation key.</param>
    /// <param name="translatedText">The translated text.</param>
    public void RegisterTranslatedText(string key, string translatedText)
    {
        Translation translation = CreateOrGetTranslation(key);
        translation.TranslatedText = translatedText;
    }

    /// <summary>
    /// 登録済みのテキストに新しい翻訳情報を登録します。
    /// </summary>
    public void RegisterTranslation(Translation translation)
    {
        if (translation == null) return;

        string key = translation.Key;
        if (TryGetTranslation(key, out Translation registered))
        {
            // The stored object is kept and both texts are copied over, so a null text in the
            // argument clears the stored text.
            registered.OriginalText = translation.OriginalText;
            registered.TranslatedText = translation.TranslatedText;
            return;
        }

        Translations ??= new();
        // The passed object itself is stored, so later changes the caller makes to it are visible
        // here.
        Translations.Add(translation);

        if (key == null) return;

        TranslationLookupTable ??= new();
        TranslationLookupTable[key] = translation;
    }
}
