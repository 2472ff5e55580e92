using System;
using System.Reflection;
using System.Windows;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.CommonProcessor;

namespace Selnevel.elroVo.Editor.Integrate.Editor.DMS
{
    /// <summary>
    /// DMS (ライブラリ、T4) のファイルを編集用にダウンロードする
    /// </summary>
    /// <remarks>
    /// A library file is fetched through the library accessor and opened from its direct
    /// reference path. A T4 document is downloaded and checked out by a T4 file processor, which
    /// the result hands on so that the editor keeps the checkout; the processor itself shows the
    /// message when the download fails.
    /// </remarks>
    internal static class CDtDMSFileDownloader
    {
        /// <summary>
        /// DMS ファイルをダウンロードする
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_dmsFileData">DMS ファイル情報</param>
        /// <returns>ダウンロード結果</returns>
        internal static CDtDownloadResult Download(Window i_owner, CDtDMSFileData i_dmsFileData)
        {
            if (i_dmsFileData == null)
            {
                throw new ArgumentNullException("i_dmsFileData");
            }

            if (i_dmsFileData.LibraryFileData != null)
            {
                return Download(i_owner, i_dmsFileData.LibraryFileData);
            }

            CDtDownloadResult result = new CDtDownloadResult();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_dmsFileData);

                if (i_dmsFileData.T4FileData != null)
                {
                    CDtT4FileProcessor t4FileProcessor = new CDtT4FileProcessor(i_owner, i_dmsFileData.T4FileData);
                    if (t4FileProcessor.Download())
                    {
                        result.ResultData = new CDtResultData(DtResultType.Success);
                        result.DownloadFilePath = t4FileProcessor.FilePath;
                        result.ConnectInstance = t4FileProcessor;
                    }
                    else
                    {
                        // The processor has already told the user why the download failed.
                        t4FileProcessor.Dispose();
                        result.ResultData = new CDtResultData(DtResultType.Cancel);
                    }
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }

        /// <summary>
        /// ライブラリのファイルをダウンロードする
        /// </summary>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <param name="i_libraryFileData">ライブラリファイル情報</param>
        /// <returns>ダウンロード結果 (ダウンロードが不要な場合も開くファイルのパスを持つ)</returns>
        internal static CDtDownloadResult Download(Window i_owner, CDtLibraryFileData i_libraryFileData)
        {
            if (i_libraryFileData == null)
            {
                throw new ArgumentNullException("i_libraryFileData");
            }

            CDtDownloadResult result = new CDtDownloadResult();
            try
            {
                CDtDefines.Logger.LogFunctionStart(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_libraryFileData);

                CDtResultData resultData = CDtLibraryAccessor.DownLoad(i_owner, i_libraryFileData);
                result.ResultData = resultData ?? new CDtResultData(DtResultType.Failure);

                if ((result.ResultData.Result == DtResultType.Success || result.ResultData.Result == DtResultType.None)
                    && i_libraryFileData.DirectReferencePaths != null && i_libraryFileData.DirectReferencePaths.Count > 0)
                {
                    result.DownloadFilePath = i_libraryFileData.DirectReferencePaths[0];
                }

                return result;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(MethodBase.GetCurrentMethod().DeclaringType.Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", result);
            }
        }
    }
}
