using System.Collections.Generic;

namespace WKLocalizationDebugger.Localization;

/// <summary>
/// コレクション上のトランスレーショングループ。
/// </summary>
public class TranslationGroup
{
    /// <summary>
    /// このトランスレーショングループの名前。
    /// </summary>
    public string GroupName;

    /// <summary>
    /// このトランスレーショングループのサブグループのリスト。
    /// </summary>
    public List<TranslationSubgroup> TranslationSubgroups;

    public TranslationGroup(string groupName)
    {
        GroupName = groupName;
        TranslationSubgroups = new();
    }

    /// <summary>
    /// 名前でサブグループを作成または取得します。
    /// </summary>
    public TranslationSubgroup CreateOrGetTranslationSubgroup(string subgroupName)
    {
        // Lookup is a linear scan, so each registration costs time proportional to the number of
        // subgroups.
        if (!TryGetTranslationSubgroup(subgroupName, out var translationSubgroup))
        {
            translationSubgroup = new(subgroupName);

            // TranslationSubgroups is a public field and may have been set to null, so it is
            // recreated before the add.
            TranslationSubgroups ??= new();
            TranslationSubgroups.Add(translationSubgroup);
        }

        return translationSubgroup;
    }

    /// <summary>
    /// 名前でサブグループを取得を試みます。
    /// </summary>
    public bool TryGetTranslationSubgroup(string subgroupName, out TranslationSubgroup translationSubgroup)
    {
        translationSubgroup = null;
        if (TranslationSubgroups == null || TranslationSubgroups.Count == 0)
        {
            return false;
        }

        // Names are compared with ordinal equality, and null entries are skipped. With duplicate
        // names the first match wins, and a null name matches a subgroup whose name is null.
        int index = TranslationSubgroups.FindIndex(s => s != null && s.SubgroupName == subgroupName);
        if (index < 0)
        {
            return false;
        }

        translationSubgroup = TranslationSubgroups[index];
        return true;
    }

    /// <summary>
    /// グループ内の指定したサブグループに、オリジナルのテキストを登録します。
    /// </summary>
    /// <param name="subgroupName">The target translation subgroup name.</param>
    /// <param name="key">The target translation key.</param>
    /// <param name="originalText">The original text.</param>
    public void RegisterOriginalText(string subgroupName, string key, string originalText)
    {
        // The subgroup is created on first use, so registering a single text is enough to make it
        // appear in exports.
        TranslationSubgroup translationSubgroup = CreateOrGetTranslationSubgroup(subgroupName);
        translationSubgroup.RegisterOriginalText(key, originalText);
    }

    /// <summary>
    /// グループ内の指定したサブグループに、翻訳を登録します。
    /// </summary>
    /// <param name="subgroupName">The target translation subgroup name.</param>
    /// <param name="key">The target translation key.</param>
    /// <param name="translatedText">The translated text.</param>
    public void RegisterTranslatedText(string subgroupName, string key, string translatedText)
    {
        TranslationSubgroup translationSubgroup = CreateOrGetTranslationSubgroup(subgroupName);
        translationSubgroup.RegisterTranslatedText(key, translatedText);
    }

    /// <summary>
    /// グループ内の指定したサブグループに、オリジナルテキストおよび翻訳テキストを登録します。
    /// </summary>
    /// <param name="subgroupName">The target translation subgroup name.</param>
    /// <param name="translation">The target translation entry.</param>
    public void RegisterTranslation(string subgroupName, Translation translation)
    {
        // A null entry returns before any subgroup is created, so it never leaves an empty
        // subgroup behind.
        if (translation == null) return;

        TranslationSubgroup translationSubgroup = CreateOrGetTranslationSubgroup(subgroupName);
        translationSubgroup.RegisterTranslation(translation);
    }
}
