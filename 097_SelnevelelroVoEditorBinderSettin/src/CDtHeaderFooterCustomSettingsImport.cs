/*
 * Imports header/footer custom settings from an unpacked settings work folder and turns the
 * outcome into a CDtImportResult, showing a message box for each failure kind it recognises. The
 * whole folder path goes to CDtHeaderFooterCustomSettingsModelFacade, and the flags of its result
 * are mapped to OK or NG. Every exception thrown after the logging starts, including from the
 * argument checks, is caught, reported with an unknown-error message and not rethrown.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Binder.Common;
using Selnevel.elroVo.Common.Configuration.Import;
using Selnevel.elroVo.Common.SettingImportExportLib;
using System;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// ヘッダフッタカスタム設定インポートクラスです。
    /// </summary>
    internal static class CDtHeaderFooterCustomSettingsImport
    {
        /// <summary>
        /// ヘッダフッタカスタム設定ユーザー設定データをインポートします。
        /// </summary>
        /// <param name="i_workFolderPath">作業フォルダパス</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>インポートの成否</returns>
        internal static CDtImportResult Import(string i_workFolderPath, Window i_owner)
        {
            CDtImportResult importResult = null;
            string functionName = "CDtHeaderFooterCustomSettingsImport." + CIwLogger.GetMethodName();

            try
            {
                CDtDefines.Logger.LogFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_owner);

                importResult = new CDtImportResult();
                // Set to NG/Failed before the argument checks, so a bad argument also returns
                // NG/Failed. Only the success branch and the nothing-to-import branch change it.
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;

                // An empty path is rejected too, with ArgumentNullException, and ends in the catch
                // below.
                if (string.IsNullOrEmpty(i_workFolderPath))
                {
                    throw new System.ArgumentNullException("i_workFolderPath");
                }

                if (i_owner == null)
                {
                    throw new System.ArgumentNullException("i_owner");
                }
                
                CDtHeaderFooterCustomSettingsImportResult result = CDtHeaderFooterCustomSettingsModelFacade.ImportHeaderFooterCustomSettings(i_workFolderPath);

                // Flags are tested in this order and only the first true one acts; if none is
                // true, NG/Failed is returned without a message.
                if (result.IsSuccess == true)
                {
                    importResult.Result = DtImportResultKinds.OK;
                    importResult.Error = DtImportErrorType.None;
                }
                else if (result.IsUpperMajorVersion == true)
                {
                    CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0014", CDtDefines.ErrorCode.UpperVersionImortError);
                }
                else if (result.IsUpperLimitDataCount == true)
                {
                    CDtMessageBoxUtility.ShowWarningMessage(i_owner, "MG_BND_0249", CDtDefines.ErrorCode.UpperLimitDataCount);
                }
                else if (result.IsEmptyExportFile == true)
                {
                    CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.EmptyImportData);
                }
                else if (result.IsOverHeaderFooterCustomSettingsNameMaxLength == true)
                {
                    CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.HeaderFooterNameOverLengthError);
                }
                else if (result.IsNotExistCanImportData == true)
                {
                    // Having nothing importable is treated as success, with no message shown.
                    importResult.Result = DtImportResultKinds.OK;
                    importResult.Error = DtImportErrorType.None;
                }
            }
            catch (Exception)
            {
                // The exception is not rethrown, so CDtComponentImportImpl receives NG/Failed
                // rather than an exception.
                CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.UnknownError);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtHeaderFooterCustomSettingsImport." + CIwLogger.GetMethodName(), "Return = {0}", importResult);
            }

            return importResult;
        }
    }
}
