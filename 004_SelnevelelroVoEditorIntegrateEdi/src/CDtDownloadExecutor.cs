/*
 * Downloads a DMS file through CDtDMSFileDownloader, using a temporary window as the owner for its
 * UI. When the result data reports Failure, the message box is shown first; for both Failure and
 * Cancel, DownloadFilePath is cleared so the caller gets no path. A null result, or one without
 * ResultData, is returned unchanged.
 */
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.DMS;
using Selnevel.elroVo.Editor.Integrate.Common;

namespace Selnevel.elroVo.Editor.Integrate.Editor
{
    /// <summary>
    /// DMSファイルのダウンロードを実行する
    /// </summary>
    internal static class CDtDownloadExecutor
    {
        /// <summary>
        /// DMSファイルのダウンロードを行う
        /// </summary>
        /// <param name="dmsFileData">DMSファイルを転送用の情報</param>
        /// <returns>DMSファイルのダウンロードの結果</returns>
        internal static CDtDownloadResult Execute(CDtDMSFileData dmsFileData)
        {
            CDtDownloadResult result = null;

            // The temporary window's Window is the owner for both the download call and the
            // message box. It is disposed when the using block ends, before the result is
            // returned.
            using (CDtTransparencyTempWindow transparencyTempWindow = new CDtTransparencyTempWindow(string.Empty))
            {
                result = CDtDMSFileDownloader.Download(transparencyTempWindow.Window, dmsFileData);

                // A null result or null ResultData skips all handling and is returned as is.
                if (result?.ResultData !=  null)
                {
                    // 0byteの場合はメッセージを表示
                    if (result.ResultData.Result == DtResultType.Failure)
                    {
                        // Only Failure shows a message; Cancel just clears the path below.
                        CDtMessageBox.ShowMessageBox(transparencyTempWindow.Window, result.ResultData);

                        // DMS常駐プロセスがDMSファイルをキャッシュした時にダウンロード処理に失敗した場合は
                        // 関数の最後でDMSファイルのTempDirを削除することで.NETからDMSファイルが使用できる
                        // ようにする。

                        // downloadFilePathをクリアしないとDMS常駐プロセスがDMSファイルをキャッシュして
                        // いるためファイルを削除できない。
                        result.DownloadFilePath = string.Empty;
                    }
                    else if (result.ResultData.Result == DtResultType.Cancel)
                    {
                        // DMS常駐プロセスがDMSファイルをキャッシュした時にダウンロード処理に失敗した場合は
                        // 関数の最後でDMSファイルのTempDirを削除することで.NETからDMSファイルが使用できる
                        // ようにする。

                        // downloadFilePathをクリアしないとDMS常駐プロセスがDMSファイルをキャッシュして
                        // いるためファイルを削除できない。
                        result.DownloadFilePath = string.Empty;
                    }
                }
            }


            // The result may be null if the downloader returned null.
            return result;
        }
    }
}
