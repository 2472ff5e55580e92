/*
 * Builds ready-to-run BackgroundWorker objects for library file operations (download and export,
 * save-as, finalize, IWX update, import, save-as path creation) and provides helpers for
 * file-dialog names and filter strings. Each factory follows the same steps. It validates its
 * input, loads the glossary and resolves the root item info for the root location. It then packs a
 * positional Collection<object>, fetches a worker from the plugin manager by a command id derived
 * from DtBusinessWorkerType, sets RunWorkerArgument and returns the worker. Any failure is
 * rethrown as CDtCommonDialogBWCreateFailedException with a return code. CreateLibraryFileData
 * shapes the file data the workers read, and the two result methods read a finished worker's
 * outcome back.
 */
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Browser.ViewModel.Common;
using Selnevel.elroVo.Browser.ViewModel.Logic;
using Selnevel.elroVo.CommonUI.Controls.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.DMS;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Selnevel.elroVo.Browser.BrowserLib
{
    /// <summary>
    /// FileUtility
    /// </summary>
    public static class CDtBrowserFileUtility
    {
        /// <summary>
        /// Plugin name passed to GetCommand when the path-based export overload resolves its worker
        /// for the Serial, overwrite and NotOverwrite modes. The other factories obtain workers
        /// through getBackgroundWorker, which does not use this name.
        /// </summary>
        private const string PLUGIN_NAME = "CabinetPlugIn";

        #region バックグラウンド処理生成メソッド
        /// <summary>
        /// ダウンロードファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_ownerWindowInfo">呼出元ウィンドウ情報</param>
        /// <param name="io_browserFileData">ライブラリファイルデータ</param>
        /// <returns>ダウンロードファイルバックグランド処理</returns>
        public static BackgroundWorker GetDownloadBackgroundWorker(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData io_browserFileData)
        {
            // Every exception raised in the body reaches the catch below, including the argument
            // checks that throw just after this. The catch rethrows it as a new
            // CDtCommonDialogBWCreateFailedException built with the code from "14001". Callers
            // therefore receive the code-bearing type rather than the raw exception.
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                if (io_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("DownloadBackgroundWorker io_browserFileData is null");
                }

                if (i_ownerWindowInfo == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("DownloadBackgroundWorker i_ownerWindowInfo is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(io_browserFileData.RootLocation);

                // A missing root item is only logged. The worker is still built and gets null in
                // its third argument slot, so the outcome of that null shows up when the worker
                // runs, not here.
                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", io_browserFileData.RootLocation);
                }

                // The worker receives an untyped collection, so each entry is identified only by
                // its position. The download and the three-argument export factory build the same
                // ExportFile worker with this seven-entry layout: owner info, dispatcher, root
                // item, selected paths, modeless flag, file data, file name type. Reordering or
                // inserting entries changes what sits at every later index.
                Collection<object> args = new Collection<object>();
                args.Add(i_ownerWindowInfo);                      // ウィンドウ情報
                // If OwnerWindow is null, getDispatcher falls back to the application dispatcher
                // instead of failing.
                args.Add(getDispatcher(i_ownerWindowInfo.OwnerWindow));   // Dispatcher
                args.Add(rootItemInfo);                           // 情報。
                args.Add(getSelectedPaths(io_browserFileData));                   // 選択中アイテムパス。
                // Download passes true here and a fixed DtExportExportSummary name type. The
                // Window-based export factory passes false and a caller-chosen type into the same
                // slots; the rest of the layout matches.
                args.Add(true);                                    // ModelessDialogモードFlag。
                args.Add(io_browserFileData);						// importDialogによるライブラリファイルデータ
                args.Add(DtExportFileNameType.DtExportExportSummary);					// ファイル名の種類

                // The file data is written through ToString at log level 15; the null check above
                // guarantees it exists at this point.
                CDtDefines.Logger.LogComment(15, "GetDownloadBackgroundWorker:io_browserFileData={0}", io_browserFileData.ToString());
                // Download and export both map to the ExportFile business worker.
                // getBackgroundWorker turns the enum into the plugin command id.
                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.ExportFile);
                businessWorker.RunWorkerArgument = args;

                // The as-cast yields null rather than throwing if the plugin returns a worker that
                // is not a BackgroundWorker.
                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14001");
                // The original message and exception become the message and inner exception,
                // tagged with "MBL" and the converted code. Each factory passes its own code
                // string: 14001 download, 14011 export, 14021 save-as, 14031 finalize, 14041
                // path-based export, 14051 IWX update, 14061 import, 14071 save-as path creation.
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                // Runs on both the success path and the rethrow path, so every start log entry
                // gets a matching end entry.
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// ダウンロードファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <returns>ダウンロードファイルバックグランド処理</returns>
        public static BackgroundWorker GetDownloadBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Wraps the window into owner info and delegates. A null window still yields owner
                // info, so the owner-info null check in the main overload cannot fire from here.
                // Exceptions come back already wrapped with code 14001.
                return GetDownloadBackgroundWorker(createtOwnerWindowInfo(i_owner), i_browserFileData);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// エクスポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <returns>エクスポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetExportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData)
        {
            // Defaults to the DtExportExportSummary file name type, the same type the download
            // factory passes.
            return GetExportBackgroundWorker(i_owner, i_browserFileData, DtExportFileNameType.DtExportExportSummary);
        }

        /// <summary>
        /// エクスポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <param name="i_thereforeExportFileNameType">エクスポートファイル名の種類</param>
        /// <returns>エクスポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetExportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData, DtExportFileNameType i_thereforeExportFileNameType)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Only the file data is checked. A null window is accepted because
                // createtOwnerWindowInfo and getDispatcher both have fallbacks for it.
                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("ExportBackgroundWorker i_browserFileData is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                Collection<object> args = new Collection<object>();
                args.Add(createtOwnerWindowInfo(i_owner));         // DropDownBarのウィンドウのHandle。
                args.Add(getDispatcher(i_owner));                  // Dispatcher。情報表示用
                args.Add(rootItemInfo);                            // 情報。
                args.Add(getSelectedPaths(i_browserFileData));     // 選択中アイテムパス。
                args.Add(false);                                   // ModelessDialogモードFlag。
                args.Add(i_browserFileData);                       // ライブラリファイルデータ。
                args.Add(i_thereforeExportFileNameType);               // ファイル名の種類

                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.ExportFile);
                businessWorker.RunWorkerArgument = args;

                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14011");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 新規バージョンアップファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_ownerWindowInfo">呼出元ウィンドウ情報</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <param name="i_annotationUpdateType">アノテーション更新タイプ</param>
        /// <param name="i_annotationTextList">アノテーションテキスト文字列のリスト</param>
        /// <param name="i_hasAnnotation">アノテーションを保有するか要素</param>
        /// <param name="i_totalPageNum">総ページ数</param>
        /// <param name="i_pdfThumbnailSet">WKSを指定しない場合のサムネイル</param>
        /// <returns>新規バージョンアップファイルバックグランド処理</returns>
        [CLSCompliant(false)]
        public static BackgroundWorker GetSaveAsBackgroundWorker(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData i_browserFileData,
            DtAnnotationUpdateType i_annotationUpdateType, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtPDFThumbnailSet i_pdfThumbnailSet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("SaveAsBackgroundWorker i_browserFileData is null");
                }

                if (i_ownerWindowInfo == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("SaveAsBackgroundWorker i_ownerWindowInfo is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                // Nine positional entries for the SaveAsFile worker. Unlike the export layouts
                // there are no selected paths; the file data is passed directly. It is followed by
                // the annotation update type, the annotation text list, the annotation flag, the
                // total page count and the thumbnail set, any of which may carry the defaults of
                // the short overloads.
                Collection<object> args = new Collection<object>();
                args.Add(i_ownerWindowInfo);                        // ウィンドウ情報。
                args.Add(getDispatcher(i_ownerWindowInfo.OwnerWindow));   // Dispatcher。
                args.Add(rootItemInfo);                         // ルートアイテム情報。
                args.Add(i_browserFileData);                    // ライブラリファイルデータ。
                args.Add(i_annotationUpdateType);               // アノテーション更新タイプ
                args.Add(i_annotationTextList);                 // アノテーションテキスト文字列のリスト
                args.Add(i_hasAnnotation);                      // アノテーションを保有するかどうか
                args.Add(i_totalPageNum);                       // 総ページ数
                args.Add(i_pdfThumbnailSet);                    // WKSを指定しない場合のサムネイル

                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.SaveAsFile);
                businessWorker.RunWorkerArgument = args;

                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14021");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 新規バージョンアップファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ。</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <param name="i_annotationUpdateType">アノテーション更新タイプ</param>
        /// <param name="i_annotationTextList">アノテーションテキスト文字列のリスト</param>
        /// <param name="i_hasAnnotation">アノテーションを保有するか要素</param>
        /// <param name="i_totalPageNum">総ページ数</param>
        /// <param name="i_pdfThumbnailSet">WKSを指定しない場合のサムネイル</param>
        /// <returns>新規バージョンアップファイルバックグランド処理</returns>
        [CLSCompliant(false)]
        public static BackgroundWorker GetSaveAsBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData,
            DtAnnotationUpdateType i_annotationUpdateType, StringCollection i_annotationTextList, bool i_hasAnnotation,
            long i_totalPageNum, CDtPDFThumbnailSet i_pdfThumbnailSet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                return GetSaveAsBackgroundWorker(createtOwnerWindowInfo(i_owner), i_browserFileData,
                i_annotationUpdateType, i_annotationTextList, i_hasAnnotation, i_totalPageNum, i_pdfThumbnailSet);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 新規バージョンアップファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_ownerWindowInfo">呼出元ウィンドウ情報</param>
        /// <param name="i_browesrDataFile">ライブラリファイルデータ</param>
        /// <returns>新規バージョンアップファイルバックグランド処理</returns>
        public static BackgroundWorker GetSaveAsBackgroundWorker(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData i_browesrDataFile)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Supplies defaults for the annotation part: Extract as update type, no text list,
                // no annotations, -1 as total page count and no thumbnail set. These values reach
                // the worker unchanged in the last five argument slots.
                return GetSaveAsBackgroundWorker(i_ownerWindowInfo, i_browesrDataFile, DtAnnotationUpdateType.Extract, null, false, -1, null);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 新規バージョンアップファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browesrDataFile">ライブラリファイルデータ</param>
        /// <returns>新規バージョンアップファイルバックグランド処理</returns>
        public static BackgroundWorker GetSaveAsBackgroundWorker(Window i_owner, CDtLibraryFileData i_browesrDataFile)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Goes through the two-argument owner-info overload and then the full overload, so
                // the same annotation defaults apply.
                return GetSaveAsBackgroundWorker(createtOwnerWindowInfo(i_owner), i_browesrDataFile);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 確定ファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_ownerWindowInfo">呼出元ウィンドウ情報</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <returns>確定ファイルバックグランド処理</returns>
        public static BackgroundWorker GetFinalizeBackgroundWorker(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData i_browserFileData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Defaults i_isModified to true. The finalize worker is told there are changes
                // unless a caller uses the three-argument overload with false.
                return GetFinalizeBackgroundWorker(i_ownerWindowInfo, i_browserFileData, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 確定ファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_ownerWindowInfo">呼出元ウィンドウ情報</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <param name="i_isModified">変更データがあるか否かの情報</param>
        /// <returns>確定ファイルバックグランド処理</returns>
        public static BackgroundWorker GetFinalizeBackgroundWorker(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData i_browserFileData, bool i_isModified)
        {
            try
            {
                // The modified flag is written into the start log entry, so the value actually
                // passed is visible in logs.
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), "i_isModified={0}", i_isModified);
                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("FinalizeBackgroundWorker i_browserFileData is null");
                }

                if (i_ownerWindowInfo == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("FinalizeBackgroundWorker i_ownerWindowInfo is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                // Six entries: owner info, dispatcher, root item, the selected paths as finalize
                // targets, the modified flag and the file data.
                Collection<object> args = new Collection<object>();
                args.Add(i_ownerWindowInfo);                         // ウィンドウ情報。
                args.Add(getDispatcher(i_ownerWindowInfo.OwnerWindow));    // Dispatcher。
                args.Add(rootItemInfo);                          // Rootアイテムの情報。
                args.Add(getSelectedPaths(i_browserFileData));                 // 確定対象パス。
                args.Add(i_isModified);                           // 変更がある場合に'true'。
                args.Add(i_browserFileData);						// ライブラリファイルデータ

                CDtDefines.Logger.LogComment(15, "GetFinalizeBackgroundWorker:i_isModified={0} i_browserFileData={1}",
                    i_isModified, i_browserFileData.ToString());
                // Unlike the other factories, the collection is not handed over directly. It is
                // wrapped in CDtFinalizeBackgroundWorkerData with IsProcessMonitorMode set to
                // true, and this wrapper becomes RunWorkerArgument, so the worker's argument is
                // that object and not a Collection<object>.
                CDtFinalizeBackgroundWorkerData workerData = new CDtFinalizeBackgroundWorkerData();
                workerData.setRunWorkerArgument(args);
                workerData.IsProcessMonitorMode = true;

                IDtBrowserBackgroundWorker businessWorker =
                    getBackgroundWorker(DtBusinessWorkerType.MbrHolderFileFinalize);
                businessWorker.RunWorkerArgument = workerData;

                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14031");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 確定ファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <returns>確定ファイルバックグランド処理</returns>
        public static BackgroundWorker GetFinalizeBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                // Passes true explicitly, matching the default of the two-argument owner-info
                // overload.
                return GetFinalizeBackgroundWorker(createtOwnerWindowInfo(i_owner), i_browserFileData, true);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// 確定ファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <param name="i_isModified">変更データがあるか否かの情報</param>
        /// <returns>確定ファイルバックグランド処理</returns>
        public static BackgroundWorker GetFinalizeBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData, bool i_isModified)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), "i_isModified={0}", i_isModified);
                return GetFinalizeBackgroundWorker(createtOwnerWindowInfo(i_owner), i_browserFileData, i_isModified);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// エクスポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <param name="i_exportPaths">エクスポートパス</param>
        /// <returns>エクスポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetExportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData, string[] i_exportPaths)
        {
            // Defaults to Serial mode, which uses the selected file itself as the selected path
            // and resolves the worker through the plugin command.
            return GetExportBackgroundWorker(i_owner, i_browserFileData, i_exportPaths, DtExportBackgroundWorkerMode.Serial);
        }

        /// <summary>
        /// エクスポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <param name="i_exportPaths">エクスポートパス</param>
        /// <param name="i_mode">Parallelの場合は、親フォルダ内に入る。</param>
        /// <returns>エクスポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetExportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData, string[] i_exportPaths, DtExportBackgroundWorkerMode i_mode)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("ExportBackgroundWorker i_browserFileData is null");
                }
                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                Collection<object> args = new Collection<object>();
                // This layout differs from the Window/type export factory. It starts with a dummy
                // logic view model built for the owner window, then root item info and owner info.
                // The tree item list, export paths, category upload properties, file data and mode
                // follow below.
                args.Add(GetDummyLogicViewModel(i_owner));        // ダミーデータ
                args.Add(rootItemInfo);                           // Rootアイテムの情報。
                args.Add(createtOwnerWindowInfo(i_owner));        // ウィンドウ情報。

                // OverwriteOriginalFile requires exactly one export path; a null array or any
                // other count throws here and is rewrapped with code 14041. In the other modes a
                // null array fails later, when it is copied into a List.
                if (DtExportBackgroundWorkerMode.OverwriteOriginalFile.Equals(i_mode))
                {
                    if (i_exportPaths == null || i_exportPaths.Length != 1)
                    {
                        throw new CDtCommonDialogBWCreateFailedException("i_exportPaths is null or MultiFiles");
                    }
                }

                // Modeによっては、SelectPathsはiWorksPathは違う。
                string selectPaths = string.Empty;
                // Serial, both overwrite modes and NotOverwrite use the file at Locations[0]
                // itself. Parallel uses that file's parent folder. An empty Locations throws at
                // the index and is wrapped with code 14041. Any other mode leaves selectPaths
                // empty and reaches the final throw after the objects below have been built.
                if (DtExportBackgroundWorkerMode.Serial.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.OverwriteOriginalFile.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.OverwriteSameFileName.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.NotOverwrite.Equals(i_mode))
                {
                    selectPaths = i_browserFileData.Locations[0];
                }
                else if (DtExportBackgroundWorkerMode.Parallel.Equals(i_mode))
                {
                    // 選択したファイルの親フォルダ。
                    selectPaths = CDtBrowserPathUtility.GetFolderPath(i_browserFileData.Locations[0], false);
                }

                // 選択パスのアイテム情報。
                CDtViewItemInfoAdapter info = CDtViewItemInfoAdapter.CreateInstance(selectPaths);
                // The selected path becomes a single parentless tree item view model for the
                // Export browser type, placed in a one-element list that is passed as the roots of
                // the selected items.
                CDtTreeItemViewModel rootTreeItemViewModel = new CDtTreeItemViewModel(null, info, false, 0, DtBrowserType.Export);
                List<CDtTreeItemViewModel> rootTreeItemViewModelsOfSelectedItem = new List<CDtTreeItemViewModel>();
                rootTreeItemViewModelsOfSelectedItem.Add(rootTreeItemViewModel);

                args.Add(rootTreeItemViewModelsOfSelectedItem);   // 選択中アイテムのRootアイテムのリスト。

                // エクスポートパス配列
                List<string> exportPaths = new List<string>(i_exportPaths);
                // The export paths are copied into a new List, so later changes to the caller's
                // array are not seen by the worker. The copy throws ArgumentNullException when the
                // array is null.
                args.Add(exportPaths);
                // Category upload properties come from the file data;
                // SetSaveAsFilePathCreateBWResultData can fill this list from a three- or
                // four-entry result.
                args.Add(i_browserFileData.CatetoryUploadPropertyList);
                args.Add(i_browserFileData);
                args.Add(i_mode);

                // 同名ファイル置き換え確認ダイアログ表示ありのPlugInCommandの場合
                CDtNavigationPanePlugInPointManager panePluginPointManager = new CDtPlugInManager().GetNavigationPanePlugInPointManager();
                if (DtExportBackgroundWorkerMode.Serial.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.OverwriteOriginalFile.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.OverwriteSameFileName.Equals(i_mode) ||
                    DtExportBackgroundWorkerMode.NotOverwrite.Equals(i_mode))
                {
                    // Non-parallel modes resolve the worker as a plugin command: the FileExport
                    // enum value becomes the command id looked up under PLUGIN_NAME. What is
                    // returned is the command's BrowserBackgroundWorker property, not the command
                    // object cast to BackgroundWorker as in the other factories.
                    int commandID = Convert.ToInt32(DtBusinessWorkerType.FileExport, Thread.CurrentThread.CurrentCulture);
                    IDtBrowserBackgroundWorker pluginBackgropundWorker = panePluginPointManager.GetCommand(PLUGIN_NAME, commandID) as IDtBrowserBackgroundWorker;

                    pluginBackgropundWorker.RunWorkerArgument = args;
                    return pluginBackgropundWorker.BrowserBackgroundWorker;
                }
                else if (DtExportBackgroundWorkerMode.Parallel.Equals(i_mode))
                {
                    // Parallel mode uses the PdfMerge business worker with the same argument
                    // collection.
                    IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.PdfMerge);
                    businessWorker.RunWorkerArgument = args;

                    return businessWorker as BackgroundWorker;
                }
                // Reached only for a mode outside the five handled values; the catch wraps it with
                // code 14041 like any other failure.
                throw new CDtCommonDialogBWCreateFailedException("i_mode is None");
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14041");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// IWX更新バックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <param name="i_annotationTextList">アノテーションテキスト文字列のリスト</param>
        /// <param name="i_hasAnnotation">アノテーションを保有するか要素</param>
        /// <param name="i_totalPageNum">総ページ数</param>
        /// <param name="i_pdfThumbnailSet">WKSを指定しない場合のサムネイル</param>
        /// <returns>IWX更新バックグランド処理</returns>
        [CLSCompliant(false)]
        public static BackgroundWorker GetIwxUpdateBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData,
            StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum, CDtPDFThumbnailSet i_pdfThumbnailSet)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("IwxUpdateBackgroundWorker i_browserFileData is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // The worker is fetched before the arguments are built, and no root item info is
                // resolved. The cabinet of the library that holds the IWX path takes the third
                // slot instead.
                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.UpdateIwx);

                Collection<object> args = new Collection<object>();
                args.Add(createtOwnerWindowInfo(i_owner));        // ウィンドウ情報。
                args.Add(getDispatcher(i_owner));                 // Dispatcher。
                // getCabinet returns null when no library owns the path or the lookup fails, and
                // that null is passed on. Locations needs at least one entry, otherwise the index
                // throws and is wrapped with code 14051. The same Locations[0] is passed again as
                // the IWX file path.
                args.Add(getCabinet(i_browserFileData.Locations[0]));      // Cabinet
                args.Add(i_browserFileData.Locations[0]);                  // IWXファイルのパス。
                args.Add(i_annotationTextList);                   // アノテーションテキスト文字列のリスト
                args.Add(i_hasAnnotation);                   // アノテーションを保有するかどうか
                args.Add(i_totalPageNum);                        // 総ページ数
                args.Add(i_pdfThumbnailSet);                   // WKSを指定しない場合のサムネイル

                businessWorker.RunWorkerArgument = args;
                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14051");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// IWX更新バックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <param name="i_annotationTextList">アノテーションテキスト文字列のリスト</param>
        /// <param name="i_hasAnnotation">アノテーションを保有するか要素</param>
        /// <param name="i_totalPageNum">総ページ数</param>
        /// <returns>IWX更新バックグランド処理</returns>
        public static BackgroundWorker GetIwxUpdateBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData,
            StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum)
        {
            // Passes null as the thumbnail set.
            return GetIwxUpdateBackgroundWorker(i_owner, i_browserFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum, null);
        }

        /// <summary>
        /// インポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <param name="i_caption">キャプション文字列。インポートを再試行します。の文字の後に入れる文字列。</param>
        /// <returns>インポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetImportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData, string i_caption)
        {
            try
            {
                // Unlike the other factories, this one passes its caption to LoadGlossary.
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("FileImportBackgroundWorker i_browserFileData is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary(i_caption);

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                // Seven entries: owner info, dispatcher, root item, DirectReferencePaths[0] as the
                // file path, Locations[0] as the folder path, the overwrite flag and the category
                // upload properties. Both lists need at least one entry, or the index throws and
                // is wrapped with code 14061.
                Collection<object> args = new Collection<object>();
                args.Add(createtOwnerWindowInfo(i_owner));         // ウィンドウ情報。
                args.Add(getDispatcher(i_owner));                  // Dispatcher。
                args.Add(rootItemInfo);                            // Rootアイテム情報。
                args.Add(i_browserFileData.DirectReferencePaths[0]);       // ファイルパス。
                args.Add(i_browserFileData.Locations[0]);                // フォルダの絶対パス。
                args.Add(i_browserFileData.CanFileOverwrite);                // ファイル上書き可否。
                args.Add(i_browserFileData.CatetoryUploadPropertyList);      // 項目情報

                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.FileImport);

                businessWorker.RunWorkerArgument = args;

                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14061");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// インポートファイルバックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <returns>インポートファイルバックグランド処理</returns>
        public static BackgroundWorker GetImportBackgroundWorker(Window i_owner, CDtLibraryFileData i_browserFileData)
        {
            // Passes an empty caption to the three-argument overload.
            return GetImportBackgroundWorker(i_owner, i_browserFileData, string.Empty);
        }

        /// <summary>
        /// 保存ファイルパス作成バックグランド処理を取得します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <param name="i_browserFileData">ファイル情報</param>
        /// <returns>保存ファイルパス作成バックグランド処理</returns>
        public static BackgroundWorker GetSaveAsFilePathCreateBusinessWorker(Window i_owner, CDtLibraryFileData i_browserFileData)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                if (i_browserFileData == null)
                {
                    throw new CDtCommonDialogBWCreateFailedException("SaveAsFilePathCreateBusinessWorker i_browserFileData is null");
                }

                // Glossaryのロード
                CDtBrowserLibUtility.LoadGlossary();

                // RootItemInfoを取得
                IDtViewItemInfo rootItemInfo = GetRootItemInfo(i_browserFileData.RootLocation);

                if (null == rootItemInfo)
                {
                    CDtDefines.Logger.LogError("RootLocation: {0}", i_browserFileData.RootLocation);
                }

                // Relies on Locations holding at least two entries in the order produced by
                // CreateLibraryFileData's save-as modes: [0] the new file path, [1] the original
                // file path.
                Collection<object> args = new Collection<object>();
                args.Add(GetDummyLogicViewModel(i_owner));        // ダミーデータ作成
                args.Add(rootItemInfo);                           // Rootアイテムの情報。
                args.Add(createtOwnerWindowInfo(i_owner));        // ウィンドウ情報。
                args.Add(i_browserFileData.Locations[0]);                  // 内部名称(保存ファイルパス決定前)
                // Path.GetFileName drops the folder part; for example, a new path ending in
                // \A\b.pdf gives b.pdf.
                args.Add(Path.GetFileName(i_browserFileData.Locations[0]));  // 表示名称?
                string originalPath = i_browserFileData.Locations[1];   // 元ファイルパス。
                string originalFileName = Path.GetFileName(originalPath);
                args.Add(originalFileName); // 元ファイル名
                // Removes the original path from the caller's Locations, so the passed file data
                // is changed by this call and no longer contains that path afterwards.
                i_browserFileData.Locations.Remove(originalPath); // 元ファイルパスを削除する。
                // Computed after the removal from Locations[0], which is still the new file path,
                // so this yields the new file's parent folder.
                args.Add(CDtBrowserPathUtility.GetFolderPath(i_browserFileData.Locations[0], false)); // ファイル絶対パス・親パス
                args.Add(i_browserFileData.CanFileOverwrite); // Canファイル上書き

                IDtBrowserBackgroundWorker businessWorker = getBackgroundWorker(DtBusinessWorkerType.SaveAsFilePathCreate);
                businessWorker.RunWorkerArgument = args;

                return businessWorker as BackgroundWorker;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                //コード番号変換
                int codeNum = CDtBrowserLibUtility.CreateReturnCode("14071");
                throw new CDtCommonDialogBWCreateFailedException(ex.Message, ex, "MBL", codeNum);
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// アノテーション移植保存先作成バックグランド処理 結果データ設定。
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <param name="io_libraryFileData">ライブラリファイルデータ</param>
        public static void SetSaveAsFilePathCreateBWResultData(CDtResultData i_resultData, CDtLibraryFileData io_libraryFileData)
        {
            if (i_resultData == null)
            {
                CDtDefines.Logger.LogError("i_resultData is null.");
                return;
            }

            if (io_libraryFileData == null)
            {
                CDtDefines.Logger.LogError("io_libraryFileData is null.");
                return;
            }

            // Only a Success result is copied back; other results leave the file data unchanged.
            // The detail collection is read by count. Two entries give the direct reference path
            // and the overwrite flag. Three or four entries also give the category upload
            // properties, and a fourth entry is not read. Any other count, or a detail that is not
            // a Collection<object>, changes nothing.
            CDtResultData resultData = i_resultData;
            if (DtResultType.Success.Equals(resultData.Result))
            {
                Collection<object> result = resultData.DetailData as Collection<object>;
                if (result != null && result.Count == 2)
                {
                    // The path is appended to DirectReferencePaths rather than replacing existing
                    // entries. The as-casts turn a wrong-typed entry into null instead of
                    // throwing.
                    io_libraryFileData.DirectReferencePaths.Add(result[0] as string);
                    io_libraryFileData.CanFileOverwrite = result[1] as bool?;
                }
                if (result != null && result.Count == 3)
                {
                    io_libraryFileData.DirectReferencePaths.Add(result[0] as string);
                    io_libraryFileData.CanFileOverwrite = result[1] as bool?;
                    io_libraryFileData.SetCatetoryUploadPropertyList(result[2] as IList<CDtItemProperty>);
                }
                if (result != null && result.Count == 4)
                {
                    io_libraryFileData.DirectReferencePaths.Add(result[0] as string);
                    io_libraryFileData.CanFileOverwrite = result[1] as bool?;
                    io_libraryFileData.SetCatetoryUploadPropertyList(result[2] as IList<CDtItemProperty>);
                }
            }

            return;
        }

        /// <summary>
        /// アノテーション移植保存先作成バックグランド処理 結果取得。
        /// </summary>
        /// <param name="i_resultData">結果データ</param>
        /// <returns>アノテーション移植保存先作成バックグランド処理結果</returns>
        public static DtSaveAsFilePathCreateResult GetSaveAsFilePathCreateBWResult(CDtResultData i_resultData)
        {
            // A null result gives None without touching anything else.
            if (i_resultData == null)
            {
                CDtDefines.Logger.LogError("i_resultData is null.");
                return DtSaveAsFilePathCreateResult.None;
            }

            CDtResultData resultData = i_resultData;
            // Success and Cancel map directly. Failure looks for a more specific value in the
            // detail collection and falls back to plain Failure. Any other result type gives None.
            if(DtResultType.Success.Equals(resultData.Result))
            {
                return DtSaveAsFilePathCreateResult.Success;
            }
            else if (DtResultType.Cancel.Equals(resultData.Result))
            {
                return DtSaveAsFilePathCreateResult.Cancel;
            }
            else if (DtResultType.Failure.Equals(resultData.Result))
            {
                Collection<object> arg = resultData.DetailData as Collection<object>;
                if (arg != null)
                {
                    foreach (object obj in arg)
                    {
                        // GetType on a boxed enum returns the enum type, so this matches only
                        // boxed DtSaveAsFilePathCreateResult values, not integers carrying the
                        // same number. The first such entry wins.
                        if (obj != null && obj.GetType().Equals(typeof(DtSaveAsFilePathCreateResult)))
                        {
                            return (DtSaveAsFilePathCreateResult)obj;
                        }
                    }
                }
                return DtSaveAsFilePathCreateResult.Failure;
            }
            return DtSaveAsFilePathCreateResult.None;
        }
        #endregion

        #region 共通メソッド

        /// <summary>
        /// ファイルバックグランドに渡すライブラリデータを作成する
        /// </summary>
        /// <param name="i_mode">作成モード</param>
        /// <param name="i_libraryFileData">ライブラリデータ</param>
        /// <param name="i_args">モードごとに必要な引数</param>
        /// <returns>ライブラリファイルデータ</returns>
        public static CDtLibraryFileData CreateLibraryFileData(DtLibraryFileDataCreateMode i_mode, CDtLibraryFileData i_libraryFileData, params object[] i_args)
        {
            // Null input is returned as null. Unrecognised modes reach the end and return the
            // input unchanged, and so do save-as modes whose argument list has the wrong length,
            // which are also logged.
            if (i_libraryFileData == null)
            {
                return i_libraryFileData;
            }

            // i_libraryFileData.Locationsには選択中ファイルパスしか存在しないので、GetFolderPath利用
            if (i_mode.Equals(DtLibraryFileDataCreateMode.OpenDialogToExportBW))
            {
                // Locations[0] is taken as the selected file, so its parent folder becomes the
                // single location of the new data. The root locations are carried over and the
                // direct reference list starts empty.
                string location = CDtBrowserPathUtility.GetFolderPath(i_libraryFileData.Locations[0], false);
                string rootLocation = i_libraryFileData.RootLocation;
                string rootLibraryLocation = i_libraryFileData.RootLibraryLocation;
                CDtLibraryFileData newLibraryFileData = new CDtLibraryFileData(new Collection<String>() { location }, rootLocation, rootLibraryLocation, new Collection<string>());

                string exportDirectReferencePath = null;
                // TempData receives the one optional argument as a string. Zero arguments, two or
                // more, or a non-string argument leave it null.
                if (i_args != null && i_args.Length == 1)
                {
                    exportDirectReferencePath = i_args[0] as string;
                }
                newLibraryFileData.TempData = exportDirectReferencePath;
                return newLibraryFileData;
            }

            // i_libraryFileData.Locations = 既存絶対パス（設定不用）
            // i_libraryFileData.DirectReferencePaths = 保存するファイル名（絶対パス）
            else if (i_mode.Equals(DtLibraryFileDataCreateMode.OpenDialogToSaveAsFilePathCreateBW))
            {
                // Needs exactly three arguments: new file name, original file name and a boxed
                // bool for overwriting. The bool cast throws if the third argument is null or not
                // a bool.
                if (i_args == null || i_args.Length != 3)
                {
                    CDtDefines.Logger.LogError("Args is not supported. Mode:{0}", i_mode);
                    return i_libraryFileData;
                }

                string newFileName = i_args[0] as string;
                string originalFileName = i_args[1] as string;
                bool canFileOverwrite = (bool)i_args[2];

                // 選択中アイテムのパスの親フォルダのパスを取得。   [通常, [ワークパス時, [ビュー内表示モード時]]].
                string folderPath = CDtBrowserPathUtility.GetFolderPath(i_libraryFileData.Locations[0], true);  //[ビューの表示モード] トップパス　以下の表示。

                // Names are joined to folderPath by plain concatenation, so any separator must
                // come from GetFolderPath. If it returns "C:\Lib\A\", the names "b.pdf" and
                // "a.pdf" become "C:\Lib\A\b.pdf" and "C:\Lib\A\a.pdf".
                string newFilePath = folderPath + newFileName;
                string originalFilePath = folderPath + originalFileName;

                string rootLocation = i_libraryFileData.RootLocation;
                string rootLibraryLocation = i_libraryFileData.RootLibraryLocation;

                // The new path comes first and the original second, the order
                // GetSaveAsFilePathCreateBusinessWorker reads as Locations[0] and Locations[1].
                CDtLibraryFileData newLibraryFileData = new CDtLibraryFileData(new Collection<String>() { newFilePath, originalFilePath }, rootLocation, rootLibraryLocation, new Collection<string>());
                newLibraryFileData.CanFileOverwrite = canFileOverwrite;

                return newLibraryFileData;
            }
            else if (i_mode.Equals(DtLibraryFileDataCreateMode.FolderDialogToSaveAsFilePathCreateBW))
            {
                if (i_args == null || i_args.Length != 3)
                {
                    CDtDefines.Logger.LogError("Args is not supported. Mode:{0}", i_mode);
                    return i_libraryFileData;
                }

                string newFolderName = i_args[0] as string;
                string originalFileName = i_args[1] as string;
                bool canFileOverwrite = (bool)i_args[2];

                // チェックインを配置するファイル所持フォルダのパスを取得。
                string folderPath = CDtBrowserPathUtility.ConcatSeparator(i_libraryFileData.Locations[0]); //[ビューの表示モード] トップパス　以下の表示。

                // Here Locations[0] is the chosen folder itself, not a selected file.
                // ConcatSeparator is applied to it directly, so both paths land inside that folder
                // rather than in its parent as in the file-dialog mode.
                string newFilePath = folderPath + newFolderName;
                string originalFilePath = folderPath + originalFileName;

                string rootLocation = i_libraryFileData.RootLocation;
                string rootLibraryLocation = i_libraryFileData.RootLibraryLocation;

                CDtLibraryFileData newLibraryFileData = new CDtLibraryFileData(new Collection<String>() { newFilePath, originalFilePath }, rootLocation, rootLibraryLocation, new Collection<string>());
                newLibraryFileData.CanFileOverwrite = canFileOverwrite;

                return newLibraryFileData;
            }

            return i_libraryFileData;
        }

        #region 追加したメソッド
        /// <summary>
        /// チェックアウトフォルダ以下の余分なアイテムを削除する。
        /// </summary>
        /// <param name="i_checkOutFolderPath">チェックアウトフォルダパス</param>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_libraryRootPath">ライブラリルートパス</param>
        public static void DeleteCheckOutFolderItem(string i_checkOutFolderPath, string i_libraryPath, string i_libraryRootPath)
        {
            // Records whether a file or folder was removed; it is only reported in the end log
            // entry.
            bool isDeleted = false;
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_checkOutFolderPath, i_libraryPath, i_libraryRootPath);

                // Nothing is deleted unless the library root path is given and resolves to root
                // item info through the library manager.
                if (i_libraryRootPath == null)
                {
                    return;
                }
                if (GetRootItemInfo(i_libraryRootPath) == null)
                {
                    return;
                }

                // Only paths recognised as checkout folder paths are considered. The item is kept
                // if any entry in the checkout management list matches the library path by
                // location, or has exactly the checkout path as its Path.
                if (CDtCheckoutFolderConstants.IsCheckoutFolderPath(i_checkOutFolderPath))
                {
                    Collection<DtFileItemBind> checkOutList = CDtAutoCheckInUtility.ReadCheckoutMgnFile();
                    bool isExistList = false;
                    foreach (DtFileItemBind itemBind in checkOutList)
                    {
                        if (itemBind.EqualsLocation(i_libraryPath))
                        {
                            isExistList = true;
                            break;
                        }
                        else if (itemBind.Path.Equals(i_checkOutFolderPath))
                        {
                            isExistList = true;
                            break;
                        }
                    }

                    // Not listed: the file is deleted if it exists, then its parent directory is
                    // deleted if it holds no files. GetFiles counts only files, and
                    // DirectoryInfo.Delete without arguments refuses a directory that still has
                    // subdirectories. That IOException, like any other here, is logged and
                    // swallowed.
                    if (!isExistList)
                    {
                        // 保留ファイルを削除
                        try
                        {
                            // Fileの削除
                            if (File.Exists(i_checkOutFolderPath))
                            {
                                CDtDefines.Logger.LogComment(15, "DeleteFile:{0} at {1}", i_checkOutFolderPath, "CDtBrowserFileUtility." + CIwLogger.GetMethodName());
                                File.Delete(i_checkOutFolderPath);
                                isDeleted = true;

                                CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                                    "CDtBrowserFileUtility." + CIwLogger.GetMethodName(),
                                    CDtBrowserPathUtility.GetHashCodePath(i_checkOutFolderPath));
                            }

                            // Directoryの削除
                            DirectoryInfo dirInfo = Directory.GetParent(i_checkOutFolderPath);
                            string[] fileList = Directory.GetFiles(dirInfo.FullName) as string[];
                            if (fileList.Length == 0)
                            {
                                CDtDefines.Logger.LogComment(15, "DeleteDirectory:{0} at {1}", dirInfo.FullName, "CDtBrowserFileUtility." + CIwLogger.GetMethodName());
                                dirInfo.Delete();
                                isDeleted = true;

                                CDtDefines.Logger.LogCommand(false, "DeleteItem", "Method[{0}] Item[{1}]",
                                    "CDtBrowserFileUtility." + CIwLogger.GetMethodName(),
                                    CDtBrowserPathUtility.GetHashCodePath(dirInfo.FullName));
                            }
                        }
                        catch (Exception e)
                        {
                            CDtDefines.Logger.LogErrorException(e);
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Errors outside the inner delete block, such as reading the management list, are
                // logged and the method returns without passing them to the caller.
                CDtDefines.Logger.LogErrorException(e1);
                return;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), "isDeleted:{0}", isDeleted);
            }
        }

        /// <summary>
        /// BrowserFileUtility用のダミーのViewModelを作成します。
        /// </summary>
        /// <param name="i_ownerWindow">親ウィンドウ</param>
        /// <returns>ダミーViewModel</returns>
        public static CDtLogicViewModel GetDummyLogicViewModel(Window i_ownerWindow)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

                // The dummy window view model is disposed when the using block ends, right after
                // the logic view model has been built from a CDtUIAgent that pairs it with the
                // owner window. The result is the first argument of the path-based export and
                // save-as path workers.
                using (CDtDummyWindowViewModel dummyWidnowViewModel = new CDtDummyWindowViewModel())
                {
                    return CDtLogicViewModel.GetDummyLogicViewModel(getAgentInstance(dummyWidnowViewModel, i_ownerWindow));
                }
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }
        #endregion

        /// <summary>
        /// SelectionChangedEventArgsによる、拡張子が変わったファイル名の取得。
        /// </summary>
        /// <param name="i_e">SelectionChangedEventArgs</param>
        /// <param name="i_fileName">元のFileName</param>
        /// <param name="i_selectedFileTypeData">選択ファイルタイプデータ</param>
        /// <returns>CanDirect用ファイル名。</returns>
        public static string GetFileNameSelectionChanged(SelectionChangedEventArgs i_e, string i_fileName,
            CDtFileTypeData i_selectedFileTypeData)
        {
            // The input name is the fallback result. It is returned unchanged when no file type
            // applies, when the name already fits the new type, or when a Path call throws
            // ArgumentException.
            string addedFileName = i_fileName;

            try
            {
                bool existsValidExtensionBeforeNewExtension = false;
                string fileName = i_fileName;    // tbxFileName.Text;だったが、空白だった場合、取得できない。
                CDtFileTypeData newFilterItem = i_selectedFileTypeData;

                //選択中ファイルタイプの拡張子だったかどうか
                if (i_e != null)
                {
                    // When exactly one file type was deselected, CheckSelectedFileType tells
                    // whether the name fitted that old type. This decides below whether the old
                    // extension is stripped or kept.
                    IList removedItems = i_e.RemovedItems;
                    if (removedItems != null && removedItems.Count == 1)
                    {
                        CDtFileTypeData item = removedItems[0] as CDtFileTypeData;
                        if (item != null)
                        {
                            existsValidExtensionBeforeNewExtension =
                                CDtBrowserUtility.CheckSelectedFileType(fileName, item.ExtensionList);
                        }
                    }
                    IList addedItems = i_e.AddedItems;
                    // Exactly one newly selected type overrides i_selectedFileTypeData. If that
                    // item is not a CDtFileTypeData, the as-cast gives null and the name is
                    // returned unchanged.
                    if (addedItems != null && addedItems.Count == 1)
                    {
                        newFilterItem = addedItems[0] as CDtFileTypeData;
                    }
                }

                if (newFilterItem == null)
                {
                    CDtDefines.Logger.LogWarning("selectionChangedAppendExtension Not Change FileName");
                    return addedFileName;
                }

                // Example, assuming CheckSelectedFileType accepts "report.pdf" for "*.pdf" and
                // rejects it for "*.docx": switching from the pdf type to the docx type strips
                // ".pdf" and adds ".docx", giving "report.docx". A name "report.tmp" that the old
                // type rejected keeps its whole text and becomes "report.tmp.docx".
                if (!CDtBrowserUtility.CheckSelectedFileType(fileName, newFilterItem.ExtensionList))
                {
                    string extension = Path.GetExtension(fileName);
                    string fileNameWithoutExtension = string.Empty;                          //拡張子を除いたファイル名。
                    // ワークオプションによる、拡張子が"有効拡張子"へ変わった場合、置き換えるファイル名is『文字列を除いたファイル名+MBR拡張子』
                    if (existsValidExtensionBeforeNewExtension)
                    {
                        fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);   //拡張子を除いたファイル名
                    }
                    // ワークオプションによる、拡張子が"無効拡張子"へ変わった場合、置き換えるファイル名is『文字列を除いたファイル名+MBR拡張子』
                    else
                    {
                        fileNameWithoutExtension = fileName;                                     //拡張子を除いたファイル名
                    }

                    // An empty name is left as it is, since both its extension and its base are
                    // empty.
                    if (!string.IsNullOrEmpty(extension) || !string.IsNullOrEmpty(fileNameWithoutExtension))
                    {
                        // The new extension is Path.GetExtension of the type's first pattern, so
                        // "*.docx" contributes ".docx".
                        addedFileName = fileNameWithoutExtension + Path.GetExtension(newFilterItem.ExtensionList[0]);
                    }
                }
            }
            catch (ArgumentException ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
            }

            return addedFileName;
        }

        /// <summary>
        /// ファイル名の文字列を送ることで、拡張子がない場合、拡張子追加したファイル名を取得します。
        /// 通常使用、CanDirectは、GetFileNameSelectionChanged。
        /// </summary>
        /// <param name="i_fileName">元のファイル名の文字列</param>
        /// <param name="i_selectedFileTypeData">ファイルタイプ</param>
        /// <returns>ファイル名の取得</returns>
        public static string GetAppendExtensionFileName(string i_fileName, CDtFileTypeData i_selectedFileTypeData)
        {
            // Example: "memo" with a type whose first pattern is "*.txt" becomes "memo.txt",
            // because Path.GetExtension("*.txt") is ".txt". A null type, or a name the type
            // already accepts, comes back unchanged. Unlike GetFileNameSelectionChanged this only
            // appends, so a rejected "memo.csv" would become "memo.csv.txt".
            string appendExtension = i_fileName;
            if (i_selectedFileTypeData != null)
            {
                // 拡張子がないのだったら、拡張子を補い、登録
                if (!CDtBrowserUtility.CheckSelectedFileType(i_fileName, i_selectedFileTypeData.ExtensionList))
                {
                    appendExtension += Path.GetExtension(i_selectedFileTypeData.ExtensionList[0]);
                }
            }
            return appendExtension;
        }

        /// <summary>
        /// ファイル種類文字列をData配列に設定する.
        /// </summary>
        /// <param name="i_fileTypeWord">ファイル種類文字列</param>
        /// <param name="io_fileTypeList">ファイル種類配列</param>
        public static void SetFileTypeStringToData(string i_fileTypeWord, Collection<CDtFileTypeData> io_fileTypeList)
        {
            // Parses the file-dialog filter form: alternating title and pattern fields separated
            // by '|', with patterns separated by ';'. Only the whole string is trimmed, not each
            // field. Example: "Text|*.txt;*.log|All|*.*" splits into four fields and yields two
            // entries, Text with *.txt and *.log, and All with *.*.
            if (string.IsNullOrEmpty(i_fileTypeWord))
            {
                throw new CDtCommonDialogArgumentException("ファイル種類文字列を設定してください。");
            }

            // An existing list is cleared, so its previous entries are replaced rather than
            // extended.
            if (io_fileTypeList == null)
            {
                io_fileTypeList = new Collection<CDtFileTypeData>();
            }
            else
            {
                io_fileTypeList.Clear();
            }

            string[] filterWords = i_fileTypeWord.Trim().Split('|');

            // An odd field count means a title without its pattern part. It is rejected before any
            // entry is added, though the list has already been cleared.
            if (filterWords.Length % 2 != 0)
            {
                throw new CDtCommonDialogArgumentException("ファイル種類文字列が無効です。");
            }
            for (int i = 0; i < filterWords.Length; i += 2)
            {
                string title = filterWords[i];
                string[] extArry = filterWords[i + 1].Split(';');
                // A pair with an empty title is skipped. The count check below then fails, so an
                // empty title is rejected as well, after the valid pairs before it have been
                // added.
                if (!string.IsNullOrEmpty(title))
                {
                    Collection<string> ext = new Collection<string>(extArry);
                    io_fileTypeList.Add(new CDtFileTypeData(title, ext));
                }
            }

            // With an even field count, (Length + 1) / 2 equals Length / 2, one entry per pair;
            // for four fields both give 2.
            if (io_fileTypeList.Count != (filterWords.Length + 1) / 2)
            {
                throw new CDtCommonDialogArgumentException("ファイル種類文字列が無効です。");
            }
        }

        /// <summary>
        /// テキストボックスに入力されているファイル名、履歴から選択したファイル名に拡張子を付加したものにを取得
        /// </summary>
        /// <param name="i_textBoxFileNames">テキストボックスに入力されているファイル名、履歴から選択したファイル名</param>
        /// <param name="i_selectedFileTypeData">ファイル種類の選択肢</param>
        /// <param name="o_appendExtensionFiles">拡張子を付加したファイル名</param>
        internal static void AppendExtension(Collection<string> i_textBoxFileNames, CDtFileTypeData i_selectedFileTypeData,
            Collection<string> o_appendExtensionFiles)
        {
            // Adds one name per input to the output, in the same order, and only when the type has
            // at least one extension. Otherwise the output is left as it was. Existing output
            // entries are kept, since names are added after them.
            if (i_textBoxFileNames == null)
            {
                i_textBoxFileNames = CDtBrowserUtility.ValidateArgument<Collection<string>>(i_textBoxFileNames, "i_textBoxFileNames");
            }
            if (o_appendExtensionFiles == null)
            {
                o_appendExtensionFiles = CDtBrowserUtility.ValidateArgument<Collection<string>>(o_appendExtensionFiles, "o_appendExtensionFiles");
            }

            // ファイル種類に選択肢がない場合、拡張子の付け足し処理は行いません。
            if (i_selectedFileTypeData != null && i_selectedFileTypeData.ExtensionList != null &&
                i_selectedFileTypeData.ExtensionList.Count > 0)
            {
                for (int i = 0; i < i_textBoxFileNames.Count; i++)
                {
                    string name = GetAppendExtensionFileName(i_textBoxFileNames[i], i_selectedFileTypeData);

                    o_appendExtensionFiles.Add(name);
                }
            }
        }

        /// <summary>
        /// エクスポート種類の変換
        /// </summary>
        /// <param name="i_fileTypeData">ファイルタイプ</param>
        /// <returns>CDtDetailSettingsControlType</returns>
        [CLSCompliant(false)]
        public static DtDetailSettingsControlType ConvertExportType(CDtFileTypeData i_fileTypeData)
        {
            // Checks run in a fixed order and the first match wins, so a list holding both "*.jpg"
            // and "*.pdf" gives Pdf. Matching compares whole list entries, so patterns such as
            // "*.jpeg" or "*.tif" fall through to None.
            DtDetailSettingsControlType controlType = DtDetailSettingsControlType.None;
            if (i_fileTypeData != null && i_fileTypeData.ExtensionList != null)
            {
                if (i_fileTypeData.ExtensionList.Contains("*.pdf"))
                {
                    controlType = DtDetailSettingsControlType.Pdf;
                }
                else if (i_fileTypeData.ExtensionList.Contains("*.docx") ||
                    i_fileTypeData.ExtensionList.Contains("*.xlsx"))
                {
                    controlType = DtDetailSettingsControlType.Office;
                }
                else if (i_fileTypeData.ExtensionList.Contains("*.jpg"))
                {
                    controlType = DtDetailSettingsControlType.Jpeg;
                }
                else if (i_fileTypeData.ExtensionList.Contains("*.tiff"))
                {
                    controlType = DtDetailSettingsControlType.Tiff;
                }
            }
            return controlType;
        }

        #endregion


        /// <summary>
        /// 選択中アイテムのパスを取得する。
        /// </summary>
        /// <param name="i_browserFileData">ライブラリファイルデータ</param>
        /// <returns>選択中アイテムのパス</returns>
        private static string[] getSelectedPaths(CDtLibraryFileData i_browserFileData)
        {
            // Copies Locations into a new array, so the worker keeps the paths as they were when
            // it was built even if the file data's Locations change afterwards.
            string[] selectedPaths = new string[i_browserFileData.Locations.Count];
            i_browserFileData.Locations.CopyTo(selectedPaths, 0);
            return selectedPaths;
        }

        /// <summary>
        /// バックグラウンド処理を取得します。
        /// </summary>
        /// <param name="i_businessWorkerType">処理名</param>
        /// <returns>バックグラウンド処理</returns>
        private static IDtBrowserBackgroundWorker getBackgroundWorker(DtBusinessWorkerType i_businessWorkerType)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);

#pragma warning disable 618, 672
                // A new CDtPlugInManager is created on each call. The worker type enum is
                // converted to its integer value, which serves as the command id for
                // GetBusinessWorker. The as-cast yields null when the result is not an
                // IDtBrowserBackgroundWorker.
                CDtNavigationPanePlugInPointManager panePluginPointManager = new CDtPlugInManager().GetNavigationPanePlugInPointManager();
                int commandID = Convert.ToInt32(i_businessWorkerType, Thread.CurrentThread.CurrentCulture);
                return panePluginPointManager.GetBusinessWorker(commandID) as IDtBrowserBackgroundWorker;
#pragma warning restore 618, 672
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Dispatcherを取得します。
        /// </summary>
        /// <param name="i_ownerWindow">呼出元ウィンドウ</param>
        /// <returns>Dispatcher</returns>
        private static Dispatcher getDispatcher(Window i_ownerWindow)
        {
            // Without an owner window, the application's dispatcher is used; Application.Current
            // must be non-null on that path.
            Dispatcher dispatcher = null;
            if (i_ownerWindow != null)
            {
                dispatcher = i_ownerWindow.Dispatcher;
            }
            else
            {
                dispatcher = Application.Current.Dispatcher;
            }
            return dispatcher;
        }

        /// <summary>
        /// ウィンドウインフォクラスを作成します。
        /// </summary>
        /// <param name="i_owner">呼出元ウィンドウ</param>
        /// <returns>ウィンドウインフォクラス</returns>
        private static CDtBrowserDialogOwnerWindowInfo createtOwnerWindowInfo(Window i_owner)
        {
            // Never returns null. A null window gives owner info from the parameterless
            // constructor; otherwise the info is built around the window.
            CDtBrowserDialogOwnerWindowInfo ownerWindowInfo = null;
            if (i_owner == null)
            {
                ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo();
            }
            else
            {
                ownerWindowInfo = new CDtBrowserDialogOwnerWindowInfo(i_owner);
            }
            return ownerWindowInfo;
        }

        /// <summary>
        /// パスが属するライブラリのキャビネットを取得します。
        /// </summary>
        /// <param name="i_path">元アイテムのパス</param>
        /// <returns>キャビネット。取得できなかったらnull。</returns>
        private static CDtCabinet getCabinet(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                CDtCabinet result = null;
                // Returns null when no library contains the path or when the lookup throws; the
                // exception is logged, not passed on.
                CDtLibraryData library = CDtLibraryManager.GetInstance().GetLibrary(i_path);

                if (library != null)
                {
                    result = CDtGetInitialDataMethodArgument.GetCabinet(library);
                }
                return result;
            }
            catch (Exception e1)
            {
                CDtDefines.Logger.LogErrorException(e1);
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Rootのアイテム情報を取得する。
        /// </summary>
        /// <param name="i_path">元アイテムのパス</param>
        /// <returns>Rootのアイテム情報。取得できなかったらnull。</returns>
        [CLSCompliant(false)]
        public static IDtRootItemInfo GetRootItemInfo(string i_path)
        {
            try
            {
                CDtDefines.Logger.LogFunctionStart("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
                IDtRootItemInfo rootItemInfo = null;
                // Same library lookup as getCabinet, but returns the root item info. The factories
                // that call it only log a null result and pass the null on, while
                // DeleteCheckOutFolderItem uses null to skip deletion.
                CDtLibraryData libraryData = CDtLibraryManager.GetInstance().GetLibrary(i_path);
                if (libraryData != null)
                {
                    rootItemInfo = CDtGetInitialDataMethodArgument.GetRootItemInfo(libraryData);
                }
                return rootItemInfo;
            }
            catch (Exception e1)
            {
                CDtDefines.Logger.LogErrorException(e1);
                return null;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd("CDtBrowserFileUtility." + CIwLogger.GetMethodName(), null);
            }
        }

        /// <summary>
        /// Creates a new CDtUIAgent for the dummy view model and owner window on each call; within
        /// this class only GetDummyLogicViewModel calls it.
        /// </summary>
        private static CDtUIAgent getAgentInstance(CDtDummyWindowViewModel i_dummyWindowVM, Window i_ownerWindow)
        {
            return new CDtUIAgent(i_dummyWindowVM, i_ownerWindow);
        }
    }
}
