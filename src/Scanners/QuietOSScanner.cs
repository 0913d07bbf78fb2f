/*
 * Gathers QuietOS station IDs from computer interfaces and walks every disk in the asset database
 * down through its file tree. Disk and folder names go to FolderNames, other file names to
 * FileNames, and document bodies to the Documents group.
 */
namespace WKLocalizationDebugger.Scanners
{
    public class QuietOSScanner : TranslationScanner
    {
        public QuietOSScanner(Localization.TranslationCatalog catalog)
            : base(catalog) {}

        
        //
        // Scanning

        public override void Scan()
        {
            Scan<OS_Computer_Interface>(o => HandleComputerInterface(o));

            var assetDatabase = GetFullAssetDatabase();

            if (assetDatabase == null)
                return;

            assetDatabase.diskData?.ForEach(i => HandleDiskData(i));
        }

        public void HandleComputerInterface(OS_Computer_Interface computerInterface)
        {
            if (computerInterface == null)
                return;

            RegisterOriginalText("QuietOS", "StationIDs", computerInterface.computerID);
        }

        public void HandleDiskData(OS_DiskData diskData)
        {
            if (diskData == null)
                return;

            RegisterOriginalText("QuietOS", "FolderNames", diskData.diskName);

            // A choice disk registers only its own name. It then follows the chosen disk if one is
            // set, otherwise every candidate disk; the choice disk's own files are not read.
            if (diskData.type == OS_DiskData.DiskDataType.DISK_CHOICE)
            {
                if (diskData.chosenDisk != null)
                    HandleDiskData(diskData.chosenDisk);
                else
                    diskData.randomDisks?.ForEach(i => HandleDiskData(i));
                    
                return;
            }

            // Fixed disks list their files directly.
            if (!diskData.useRandomSelector)
            {
                diskData.files?.ForEach(i => HandleFileInfo(i));
                return;
            }

            var diskDataSelectors = diskData.diskDataSelectors;

            // A selectedDisk of -1 means no selector has been picked yet, so every selector's
            // files are registered; any other value reads just that index.
            if (diskData.selectedDisk == -1)
                diskDataSelectors?.ForEach(i => HandleDiskDataSelector(i));
            else
                HandleDiskDataSelector(diskDataSelectors?[diskData.selectedDisk]);
        }

        public void HandleDiskDataSelector(OS_DiskData.DiskDataSelector diskDataSelector)
        {
            if (diskDataSelector == null)
                return;
                
            diskDataSelector.files?.ForEach(i => HandleFileInfo(i));
        }

        public void HandleFileInfo(OS_Filesystem.FileInfo fileInfo)
        {
            if (fileInfo == null)
                return;

            // Children are walked before the entry's type is checked, so the contents of any entry
            // with children are registered whatever its type.
            fileInfo.children?.ForEach(i => HandleFileInfo(i));
                
            if (fileInfo.type == OS_Filesystem.FileInfo.fileType.FOLDER)
            {
                RegisterOriginalText("QuietOS", "FolderNames", fileInfo.name);
                return;
            }

            RegisterOriginalText("QuietOS", "FileNames", fileInfo.name);

            if (fileInfo.type != OS_Filesystem.FileInfo.fileType.DOCUMENT
             && fileInfo.type != OS_Filesystem.FileInfo.fileType.DOCUMENT_NONTEXT)
                return;

            // Document text comes from the attached text asset when one is present, otherwise from
            // the inline data string.
            string documentText = (fileInfo.textAssetData != null) ? fileInfo.textAssetData.text : fileInfo.data;
            RegisterOriginalText("Documents", "DocumentTexts", documentText);
        }
    }
}
