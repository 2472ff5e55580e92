/*
 * Imports tab-layout settings from an unpacked settings work folder and turns the outcome into a
 * CDtImportResult, showing a message box for each failure kind it recognises. Import builds the
 * nested CDtImportAction, which finds an XML file in the folder and hands it to
 * CDtCustomTabDataModelFacade. Import then maps the flags of the facade's result to OK or NG.
 * Exceptions inside Import are caught, reported with an unknown-error message and not rethrown.
 * CDtComponentImportImpl calls Import for the "CustomTabSettings" setting ID.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Common.Configuration.Import;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace Selnevel.elroVo.Editor.Binder.SettingsImportExport
{
    /// <summary>
    /// タブ構成設定ユーザー設定のインポートクラスです。
    /// </summary>
    internal static class CDtCustomTabImport
    {
        /// <summary>
        /// タブ構成設定ユーザー設定データをインポートします。
        /// </summary>
        /// <param name="i_workFolderPath">作業フォルダパス</param>
        /// <param name="i_owner">オーナーウィンドウ</param>
        /// <returns>インポートの成否</returns>
        internal static CDtImportResult Import(string i_workFolderPath, Window i_owner)
        {
            string functionName = "CDtCustomTabImport." + CIwLogger.GetMethodName();
            CDtImportResult importResult = null;
            
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart(functionName, "Argument1 = {0} : Argument2 = {1}", i_workFolderPath, i_owner);

                // Created before the owner check, so an owner-null exception returns this object
                // with the values CDtImportResult has on construction, not the NG/Failed set
                // below.
                importResult = new CDtImportResult();

                if( i_owner == null )
                {
                    throw new ArgumentNullException( "i_owner" );
                }

                // Starts as NG/Failed. Only the success branch and the nothing-to-import branch
                // below change it, so any other outcome, including an exception from here on,
                // returns NG/Failed.
                importResult.Result = DtImportResultKinds.NG;
                importResult.Error = DtImportErrorType.Failed;


                CDtImportAction importAction = new CDtImportAction( i_workFolderPath );
                // DoAction throws FileNotFoundException when the folder has no top-level .xml
                // file; the catch below turns that into the unknown-error message.
                Selnevel.elroVo.Binder.Common.CDtTabCustomDataImportResult result = importAction.DoAction();

                // The flags are tested in this order and only the first true one acts, so a result
                // with several flags set gets a single message. If none is true, no message is
                // shown and NG/Failed is returned.
                if( result.IsSuccess == true )
                {
                    importResult.Result = DtImportResultKinds.OK;
                    importResult.Error = DtImportErrorType.None;
                }
                else if( result.IsUpperMajorVersion == true )
                {
                    CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0014", CDtDefines.ErrorCode.UpperVersionImortError);
                }
                else if( result.IsUpperLimitDataCount == true )
                {
                    // This case shows a warning rather than an error dialog, but the result still
                    // stays NG/Failed.
                    CDtMessageBoxUtility.ShowWarningMessage(i_owner, "MG_BND_0245", CDtDefines.ErrorCode.UpperLimitDataCount);
                }
                else if( result.IsEmptyExportFile == true )
                {
                    CDtMessageBoxUtility.ShowErrorMessage( i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.EmptyImportData );
                }
                else if( result.IsOverGreatestDataNameLength == true )
                {
                    CDtMessageBoxUtility.ShowErrorMessage( i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.TabNameOverLengthError );
                }
                else if( result.IsNotExistCanImportData == true )
                {
                    // Having no importable data counts as success, with no message shown.
                    importResult.Result = DtImportResultKinds.OK;
                    importResult.Error = DtImportErrorType.None;
                }

            }
            catch (Exception)
            {
                // The exception is not rethrown, so the catch in CDtComponentImportImpl never sees
                // failures from this importer.
                CDtMessageBoxUtility.ShowErrorMessage(i_owner, "MG_SIE_0015", CDtDefines.ErrorCode.UnknownError);
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd(functionName, "Return = {0}", importResult);
            }

            return importResult;
        }

        /// <summary>
        /// タブ構成設定ユーザー設定のインポートアクションクラスです。
        /// </summary>
        private class CDtImportAction
        {
            /// <summary>
            /// ファイル保存データ作業フォルダパス
            /// </summary>
            private string m_workFolderPath;

            /// <summary>
            /// 既定のコンストラクタです。
            /// </summary>
            private CDtImportAction()
            {
            }

            /// <summary>
            /// コンストラクタです。
            /// </summary>
            /// <param name="i_workFolderPath">作業フォルダパス</param>
            public CDtImportAction( string i_workFolderPath )
            {
                string functionName = "CDtCustomTabExport." + CIwLogger.GetMethodName();

                try
                {
                    CDtDefines.Logger.LogFunctionStart( functionName, "Argument1 = {0}", i_workFolderPath );

                    // A null path throws ArgumentNullException, which reaches the catch in Import.
                    // An empty string passes this check.
                    if( i_workFolderPath == null )
                    {
                        throw new ArgumentNullException( "i_workFolderPath" );
                    }

                    m_workFolderPath = i_workFolderPath;
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd( functionName );
                }

            }

            /// <summary>
            /// 自身が保持しているデータをstringで取得します。
            /// </summary>
            /// <returns>自身が保持しているデータをstringで表現した文字列</returns>
            public override string ToString()
            {
                StringBuilder result = new StringBuilder();

                return result.ToString();
            }

            /// <summary>
            /// タブ構成設定のインポートを行います。
            /// </summary>
            /// <returns>インポート実行結果</returns>
            public Selnevel.elroVo.Binder.Common.CDtTabCustomDataImportResult DoAction()
            {
                string functionName = GetType().Name + "." + CIwLogger.GetMethodName();
                Selnevel.elroVo.Binder.Common.CDtTabCustomDataImportResult result = null;

                try
                {
                    CDtDefines.Logger.LogFunctionStart( functionName);

                    // Only the folder's top level is searched; subfolders are ignored.
                    var importXmlFiles = Directory.EnumerateFiles( m_workFolderPath, "*.xml", SearchOption.TopDirectoryOnly );
                    if( importXmlFiles.Any() == false )
                    {
                        throw new FileNotFoundException();
                    }
                    // Only the first file the enumeration yields is imported and any further .xml
                    // files are ignored; EnumerateFiles does not define that order.
                    result = CDtCustomTabDataModelFacade.ImportCustomTabDataFile( importXmlFiles.First() );
                }
                finally
                {
                    CDtDefines.Logger.LogFunctionEnd( functionName );
                }
                return result;
            }
        }
    }
}
