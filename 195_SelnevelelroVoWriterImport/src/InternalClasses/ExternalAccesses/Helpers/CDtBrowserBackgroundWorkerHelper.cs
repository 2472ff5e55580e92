/*
 * Turns one of two kinds of import target into a BackgroundWorker obtained from
 * CDtBrowserFileUtility. A string array from a running Browser gives a destination built from its
 * library entry, the edit document name and its root entry. A CDtSaveFileDialog gives its own file
 * data. In both cases the command line's additional file becomes the only direct-reference path.
 * Null arguments are logged and thrown, and any other parameter type yields null.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Writer.Import.Common.CommonClasses;
using Selnevel.elroVo.Writer.Import.Common.Utilities;

namespace Selnevel.elroVo.Writer.Import.InternalClasses.ExternalAccesses.Helpers
{
    /// <summary>
    /// Browser連携にて使用する、Backgroundworkerを取得するためのHelperクラス
    /// </summary>
    public static class CDtBrowserBackgroundWorkerHelper
    {
        #region Static Member

        /// <summary>
        /// ライブラリの情報配列格納位置
        /// </summary>
        private const int LIBRARY_ADDRESS_POSITION = 1;

        /// <summary>
        /// ルートの情報配列格納位置
        /// </summary>
        private const int ROOT_ADDRESS_POSITION = 2;
        #endregion

        #region Static Method

        /// <summary>
        /// Browserがインポートにて使用する、バックグラウンドワーカーを取得する
        /// </summary>
        /// <typeparam name="T">引数の型</typeparam>
        /// <param name="i_commandLineAnalyzer">コマンドラインアナライザ</param>
        /// <param name="i_workerParameter">バックグラウンドワーカーの引数</param>
        /// <returns>バックグラウンドワーカー</returns>
        public static BackgroundWorker GetImportBackgroundWorker<T>(CDtCommandLineAnalyzer i_commandLineAnalyzer, T i_workerParameter)
        {
            // Stays null unless one of the two type branches below matches.
            BackgroundWorker returnValue = null;

            try
            {
                // 関数の開始をログにとる
                CDtLoggerUtilies.s_Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                         + System.Reflection.MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_commandLineAnalyzer, i_workerParameter);

                // Unlike most methods in these files, null arguments here are thrown after logging
                // rather than returned as a failure value.
                if (i_commandLineAnalyzer == null)
                {
                    var argumentNullException = new ArgumentNullException("i_commandLineAnalyzer");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                if (i_workerParameter == null)
                {
                    var argumentNullException = new ArgumentNullException("i_workerParameter");
                    CDtLoggerUtilies.s_Logger.LogError("{0}", argumentNullException.Message);
                    throw argumentNullException;
                }

                // The runtime type is compared exactly, so a subclass of CDtSaveFileDialog or any
                // other array type matches neither branch and yields null.
                var importWorkerParameterType = i_workerParameter.GetType();

                //引数のタイプが配列の場合
                if (typeof(string[]) == importWorkerParameterType)
                {
                    // Indexes 1 and 2 are read, so the array needs at least three elements; a
                    // shorter array throws IndexOutOfRangeException. The destination is plain
                    // concatenation with no separator added: a library entry "X\" and document
                    // name "a.pdf" give "X\a.pdf".
                    var openFileViewFoldersInBrowser = i_workerParameter as string[];

                    // Browser連携にて、既存ライブラリに対して、インポートを行うには以下情報が必要なため組み立てる
                    // パス : ライブラリ + 編集機能連携モードファイル名
                    var filePath = openFileViewFoldersInBrowser[LIBRARY_ADDRESS_POSITION] + i_commandLineAnalyzer.EditDocumentNameWithExtension;
                    // The additional file from the command line is the single direct reference,
                    // and filePaths holds the single destination path.
                    var directReferencePaths = new Collection<string>();
                    directReferencePaths.Add(i_commandLineAnalyzer.AditionalFilePath);
                    var filePaths = new Collection<string>();
                    filePaths.Add(filePath);

                    var importingFileData = new CDtLibraryFileData(filePaths, openFileViewFoldersInBrowser[ROOT_ADDRESS_POSITION], null, directReferencePaths);

                    // Browser連携用の引数から、BackgroundWorkerを取得する
                    returnValue = CDtBrowserFileUtility.GetImportBackgroundWorker(null, importingFileData);
                }

                //引数のタイプがSaveFileDialog型の場合
                else if (typeof(CDtSaveFileDialog) == importWorkerParameterType)
                {
                    var fileDialog = i_workerParameter as CDtSaveFileDialog;

                    // The file data comes from the dialog, so the destination is whatever the user
                    // picked there.
                    var importingFileData = fileDialog.GetFileData();

                    // Any direct references the dialog data already held are dropped, leaving the
                    // additional file as the only one, the same as in the array branch.
                    importingFileData.DirectReferencePaths.Clear();
                    importingFileData.DirectReferencePaths.Add(i_commandLineAnalyzer.AditionalFilePath);

                    // Browser連携用の引数から、BackgroundWorkerを取得する
                    returnValue = CDtBrowserFileUtility.GetImportBackgroundWorker(null, importingFileData);
                }
            }
            finally
            {
                CDtLoggerUtilies.s_Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "."
                        + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }

            // Null here means the parameter type matched neither branch, and runBackgroundWorker
            // treats that as not started.
            return returnValue;
        }
        #endregion
    }
}
