namespace Selnevel.elroVo.Browser.ViewModel.Logic
{
    /// <summary>
    /// プロトコルハンドラとキャビネットデータを取得するデリゲート (CDtFolderMonitorExecutor.CheckChangedPath に渡す)
    /// </summary>
    /// <param name="i_libraryRootPath">ライブラリ情報のアドレス</param>
    /// <param name="i_cabinetPath">キャビネットデータのアドレス</param>
    /// <param name="i_folderMonitorExecutorMessageBoxData">ファイラーキャビネットモニタ設定実行クラスMessageBoxData</param>
    /// <returns>取得結果</returns>
    public delegate CDtGetProtocolHandlerResultData GetProtocolHandlerDelegate(string i_libraryRootPath, string i_cabinetPath, CDtFolderMonitorExecutorMessageBoxData i_folderMonitorExecutorMessageBoxData);
}
