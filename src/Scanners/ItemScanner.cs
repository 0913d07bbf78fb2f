/*
 * Registers item-related text from item objects, entity spawners, spawn tables and printer
 * recipes. Items, spawners and spawn-table entries all lead to HandleItemDataStrings, which treats
 * a list of colon-prefixed data strings as either a disk or a note. A disk gives folder names,
 * file names and document text; a note gives note text. Item data modules add further note texts.
 */
using System.Collections.Generic;
using WKLocalizationDebugger.Localization;

namespace WKLocalizationDebugger.Scanners;

public class ItemScanner : TranslationScanner
{
    public ItemScanner(TranslationCatalog catalog) : base(catalog) { }

    public override void Scan()
    {
        Scan<Item_Object>((o) => HandleItemObject(o));
        Scan<UT_SpawnEntityByID>((o) => HandleSpawner(o));
        Scan<SpawnTable>((o) => HandleSpawnTable(o));
        Scan<ItemPrinterRecipe>((o) => HandlePrinterRecipe(o));
    }

    public void HandleItemObject(Item_Object itemObject)
    {
        if (itemObject == null) return;
        HandleItem(itemObject.itemData);
    }

    public void HandleSpawner(UT_SpawnEntityByID spawner)
    {
        if (spawner == null) return;
        HandleItemDataStrings(spawner.entityData);
    }

    public void HandleSpawnTable(SpawnTable spawnTable)
    {
        if (spawnTable == null) return;
        spawnTable.spawnList?.ForEach((i) => HandleSpawnTableAsset(i));
    }

    public void HandleSpawnTableAsset(SpawnTable.SpawnTableAsset spawnTableAsset)
    {
        if (spawnTableAsset == null) return;
        HandleItemDataStrings(spawnTableAsset.data);
    }

    public void HandlePrinterRecipe(ItemPrinterRecipe printerRecipe)
    {
        if (printerRecipe == null) return;
        RegisterOriginalText("Items", "PrinterCardTitles", printerRecipe.cardName);
        RegisterOriginalText("Items", "PrinterCardSnippets", printerRecipe.panelSnippet);
        RegisterOriginalText("Items", "PrinterCardDescriptions", printerRecipe.description);
        RegisterOriginalText("Items", "PrinterCardUnlockDescriptions", printerRecipe.unlockDesc);
    }

    public void HandleItem(Item item)
    {
        if (item == null) return;
        HandleItemDataStrings(item.data);
        item.dataModules?.ForEach((i) => HandleItemDataModule(i));
    }

    public void HandleItemDataStrings(List<string> dataStrings)
    {
        // The first string decides the kind: a "name:" prefix marks a disk, and anything else is
        // read as a note.
        if (dataStrings == null || dataStrings.Count == 0) return;
        var dataString = dataStrings[0];

        if (dataString.StartsWith("name:"))
        {
            // The folder name is the second colon-separated piece, so "name:Logs" registers Logs.
            // Every string in the list is then checked for file entries.
            RegisterOriginalText("QuietOS", "FolderNames", dataString.Split(':')[1]);
            dataStrings.ForEach((i) => HandleDiskItemDataString(i));
        }
        else
        {
            dataStrings.ForEach((i) => HandleNoteItemDataString(i));
        }
    }

    public void HandleNoteItemDataString(string dataString)
    {
        if (dataString == null || !dataString.StartsWith("text:")) return;
        // Drops the five-character "text:" prefix, so "text:Hello" registers Hello.
        RegisterOriginalText("Notes", "NoteTexts", dataString[5..]);
    }

    public void HandleDiskItemDataString(string dataString)
    {
        if (dataString == null || !dataString.StartsWith("file:")) return;

        // After "file:" the rest splits on every colon into type, file name and content. For
        // example, "file:text:readme:Hi" gives text, readme and Hi; readme is registered as a file
        // name and, since the type is text, Hi as a document.
        var dataModule = dataString[5..].Split(':');
        if (dataModule.Length < 3) return;
        RegisterOriginalText("QuietOS", "FileNames", dataModule[1]);

        // Files of any type other than text register only their name.
        if (dataModule[0] != "text") return;
        RegisterOriginalText("Documents", "DocumentTexts", dataModule[2]);
    }

    public void HandleItemDataModule(Item_Data dataModule)
    {
        if (dataModule is Item_Data_Text_Single dataModule_Text_Single)
        {
            RegisterOriginalText("Notes", "NoteTexts", dataModule_Text_Single.text);
        }
        else if (dataModule is Item_Data_Text_Random dataModule_Text_Random)
        {
            dataModule_Text_Random.strings?.ForEach((i) => RegisterOriginalText("Notes", "NoteTexts", i));
        }
    }
}
