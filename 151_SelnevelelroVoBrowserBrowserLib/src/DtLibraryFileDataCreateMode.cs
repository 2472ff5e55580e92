namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// ライブラリファイル一覧作成モードを示します。
    /// </summary>
    public enum DtLibraryFileDataCreateMode
    {
        /// <summary>
        /// ExportBackgroundWorker用ダイアログにて選択したファイルパスを利用し、LibraryFileDataを作成します。
        /// </summary>
        OpenDialogToExportBW,

        /// <summary>
        /// ダイアログはOpen、ファイルパスはSaveAsのファイルパスを使用して、ExportBackgroundWorker用のLibraryFileDataを作成します。
        /// </summary>
        OpenDialogToSaveAsFilePathCreateBW,

        /// <summary>
        /// ダイアログはフォルダ、ファイルパスはSaveAsのファイルパスを使用して、ExportBackgroundWorker用のLibraryFileDataを作成します。
        /// </summary>
        FolderDialogToSaveAsFilePathCreateBW,
    }
}
