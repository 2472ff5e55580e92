/*
 * Static helpers for ending document-server work outside a processor: deleting a work directory,
 * optionally undoing a checkout through a short-lived processor, and checking that the installed
 * version is supported.
 */
using System;

using Selnevel.elroVo.Common.Therefore;

using Selnevel.elroVo.Editor.Integrate.Common;
namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
    /// <summary>
    /// T4連携処理の付加機能
    /// </summary>
    public static class CDtT4Utility
    {
        /// <summary>
        /// 作業ディレクトリ削除処理
        /// </summary>
        /// <param name="t4ImportRootFolderPath">作業ディレクトリパス</param>
        public static void DisposeT4Info(string t4ImportRootFolderPath)
        {
            // Deletion failures are logged and never reach the caller.
            try
            {
                // T4始動(又は新規作成)時に保持したコンテンツ格納ディレクトリを削除する。
                CDtThereforeUtility.DeleteThereforeDirectory(t4ImportRootFolderPath);
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// T4連携情報の解放を行います。
        /// </summary>
        /// <param name="i_t4FileData">T4連携データ</param>
        /// <param name="undoCheckOut">アンドゥチェックアウトを行うか否か true. チェックアウトをもとに戻す</param>
        public static void DisposeT4Info(CDtT4FileData i_t4FileData, bool undoCheckOut)
        {
            try
            {
                // Disposing the processor also deletes i_t4FileData's RootFolderPath, so the work
                // directory is removed whether or not undoCheckOut is true. Any error is only
                // logged.
                using (CDtT4FileProcessor t4Data = new CDtT4FileProcessor(null, i_t4FileData))
                {
                    if (undoCheckOut)
                    {
                        // チェックアウトしたものを非チェックアウトにする
                        t4Data.UndoCheckOut();
                    }
                }
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }
        }

        /// <summary>
        /// Therefore連携のバージョンを確認して戻す
        /// </summary>
        /// <returns>true . Therefore連携のバージョンに対応</returns>
        public static bool ExistsTherefore()
        {
            return CDtThereforeUtility.CheckThereforeVersion();
        }

    }
}
