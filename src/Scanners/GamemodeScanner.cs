/*
 * Walks the gamemode assets of the combined asset database. Under the Gamemodes group it registers
 * each mode's own texts, the medal titles of challenge modules and the title, description and
 * append of every gamemode setting.
 */
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class GamemodeScanner : TranslationScanner
{
    public GamemodeScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        var assetDatabase = GetFullAssetDatabase();
        if (assetDatabase == null) return;
        assetDatabase.gamemodeAssets?.ForEach((i) => HandleGamemode(i));
    }

    public void HandleGamemode(M_Gamemode gamemode)
    {
        if (gamemode == null) return;

        var gamemodeName = gamemode.gamemodeName;
        // The capsule entry is keyed by the gamemode name. Its text is the custom capsule name
        // when the mode uses one, else the gamemode name itself, so a mode named Endless without a
        // custom name registers Endless under key Endless.
        var capsuleName = gamemode.useCustomCapsuleName ? gamemode.capsuleName : gamemodeName;
        RegisterOriginalText("Gamemodes", "CapsuleNames", gamemodeName, capsuleName);
        RegisterOriginalText("Gamemodes", "GamemodeUnlockHints", gamemode.unlockHint);
        RegisterOriginalText("Gamemodes", "GamemodeDescriptions", gamemode.modeDescription);
        RegisterOriginalText("Gamemodes", "GamemodeNewGameTexts", gamemode.newGameText);
        RegisterOriginalText("Gamemodes", "GamemodeIntroTexts", gamemode.introText);
        HandleGamemodeModule(gamemode.gamemodeModule);
        gamemode.gamemodeSettings?.ForEach((i) => HandleGamemodeSetting(i));
    }

    public void HandleGamemodeModule(GamemodeModule gamemodeModule)
    {
        // Only challenge modules carry medals; a null module or any other module type registers
        // nothing.
        if (gamemodeModule is GamemodeModule_Challenge gamemodeModule_Challenge)
        {
            var medals = gamemodeModule_Challenge.medals;
            if (medals == null || medals.Count == 0) return;
            foreach (var medal in medals)
            {
                if (medal == null) continue;
                // Each medal title is registered with the module's append already joined on: title
                // Gold with append " Time" gives "Gold Time".
                RegisterOriginalText("Gamemodes", "GamemodeMedalTitles", medal.medalTitle + gamemodeModule_Challenge.medalAppend);
            }
        }
    }

    public void HandleGamemodeSetting(GamemodeSetting gamemodeSetting)
    {
        if (gamemodeSetting == null) return;
        RegisterOriginalText("Gamemodes", "ModifierTitles", gamemodeSetting.title);
        RegisterOriginalText("Gamemodes", "ModifierDescriptions", gamemodeSetting.description);
        // The append is stored with a leading dash, so nameAppend Hard registers "-Hard", and a
        // null append registers just "-".
        RegisterOriginalText("Gamemodes", "ModifierAppends", "-" + gamemodeSetting.nameAppend);
    }
}
