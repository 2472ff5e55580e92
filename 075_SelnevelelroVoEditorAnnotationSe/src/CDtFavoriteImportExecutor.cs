/*
 * Imports favorite annotations from an unpacked work folder by handing the folder to
 * CDtFavoriteImportExport.Import and returning its status.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Editor.Annotation.FileControl;
using Selnevel.elroVo.Editor.Annotation.FileControl.Favorite;


namespace Selnevel.elroVo.Editor.Annotation.SettingsImportExport
{
    /// <summary>
    /// 注釈サムネイルインポートのExecutorクラス
    /// </summary>
    internal static class CDtFavoriteImportExecutor
    {
        /// <summary>
        /// 注釈サムネイルインポートを実行する
        /// </summary>
        /// <param name="i_workFolder">作業フォルダパス</param>
        /// <returns>インポート結果</returns>
        internal static DtSettingImportResultType Execute(string i_workFolder)
        {
            // Starts as Success. If Import throws, this initial value is what the finally logs,
            // and the exception reaches ImportUserData's catch, which reports it as a save error.
            DtSettingImportResultType result = DtSettingImportResultType.Success;

            try
            {
                CDtDefines.LOGGER.LogFunctionStart(
                    "CDtFavoriteImportExecutor." + CIwLogger.GetMethodName("Execute"),
                    "Argument1 = {0}",
                    i_workFolder);

                CDtFavoriteImportExport import = new CDtFavoriteImportExport(i_workFolder);
                result = import.Import();
            }
            finally
            {
                CDtDefines.LOGGER.LogFunctionEnd(
                    "CDtFavoriteImportExecutor." + CIwLogger.GetMethodName("Execute"),
                    "Return = {0}", result);
            }

            return result;
        }
    }
}
