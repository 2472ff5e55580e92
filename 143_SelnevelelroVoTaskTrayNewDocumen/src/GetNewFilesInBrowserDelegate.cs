using System.Collections.Generic;
namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// ブラウザに表示されている新着ファイル一覧を取得するためのデリゲート
    /// </summary>
    /// <param name="i_folderPath">フォルダパス</param>
    public delegate IList<CDtAutoExecutionFileItem> GetNewFilesInBrowserDelegate(string i_cabinetPath, string i_folderPath);
}
