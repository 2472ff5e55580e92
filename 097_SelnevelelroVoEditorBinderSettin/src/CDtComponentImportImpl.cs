/*
 * Routes a user-settings import request to the importer for the setting it names and returns that
 * importer's result. ImportUserData compares the setting ID against three fixed IDs. It hands the
 * work folder path and owner window to the matching static Import method, and the object that
 * method returns replaces the default result. An unrecognised ID returns the default OK/None
 * result without importing anything. An exception that escapes an importer is logged and turned
 * into NG/Failed.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// コンポーネント設定ファイルのインターフェース実装クラスです。
    /// </summary>
    public class CDtComponentImportImpl : IDtComponentImport
    {
        /// <summary>
        /// ユーザー設定データをインポートします。
        /// </summary>
        /// <param name="i_settingID">設定ID</param>
        /// <param name="i_workFolderPath">作業フォルダパス</param>
        /// <param name="i_ownerWindow">オーナーウィンドウ</param>
        /// <returns>インポート処理結果</returns>
        [CLSCompliant(false)]
        public CDtImportResult ImportUserData(string i_settingID, string i_workFolderPath, Window i_ownerWindow)
        {
            // Stays null only if something throws before the result object is created; the catch
            // then leaves it null and null is returned.
            CDtImportResult importResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_settingID, i_workFolderPath, i_ownerWindow);

                // This default is what an unrecognised setting ID gets back.
                importResult = new CDtImportResult();
                importResult.Result = DtImportResultKinds.OK;
                importResult.Error = DtImportErrorType.None;

                if (i_settingID == "PrintTemplate")
                {
                    importResult = CDtComponentImportPrintTemplate.Import(i_workFolderPath, i_ownerWindow);
                }
                else if (string.Compare(i_settingID,"CustomTabSettings",StringComparison.Ordinal)== 0)
                {
                    importResult = CDtCustomTabImport.Import( i_workFolderPath, i_ownerWindow );
                }
                else if (string.Compare( i_settingID,"HeaderFooterCustomSettings",StringComparison.Ordinal)== 0)
                {
                    importResult = CDtHeaderFooterCustomSettingsImport.Import( i_workFolderPath, i_ownerWindow );
                }
            }
            catch (Exception exp)
            {
                CDtDefines.Logger.LogErrorException(exp);

                // A sub-importer's result is assigned only when it returns, so an exception thrown
                // from it leaves the default object here, which is then marked NG/Failed.
                if (importResult != null)
                {
                    importResult.Result = DtImportResultKinds.NG;
                    importResult.Error = DtImportErrorType.Failed;
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }

            return importResult;
        }
    }
}
