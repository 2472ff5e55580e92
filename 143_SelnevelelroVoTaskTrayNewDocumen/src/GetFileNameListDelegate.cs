using System.Collections.Generic;
namespace Selnevel.elroVo.TaskTray.NewDocumentArrival.AutoExecutionFilesManager
{
    /// <summary>
    /// フォルダ内のファイル名一覧を取得するためのデリゲート
    /// </summary>
    /// <param name="i_folderPath">フォルダパス</param>
    public delegate IEnumerable<string> GetFileNameListDelegate(string i_folderPath);
}
