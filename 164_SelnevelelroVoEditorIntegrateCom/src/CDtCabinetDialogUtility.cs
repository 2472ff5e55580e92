/*
 * Runs one of several long operations synchronously: each public method asks CDtBrowserFileUtility
 * for a BackgroundWorker, waits for it to finish and returns the CDtResultData it produced. When
 * an owner window is given, the worker is created on that window's dispatcher thread. The worker
 * is then started and awaited in runWorkerSync, which pumps dispatcher messages every 100 ms while
 * it waits. The workerCompleted handler stores the result in m_workerResult and signals
 * m_workerCompletedEvent, and the waiting loop then returns that field. Both fields are shared per
 * instance, so one instance should run one worker at a time and must not be used after Dispose.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Threading;
using System.Windows.Threading;
using System.Security.Permissions;
using System.ComponentModel;
using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Common.Data;
using Selnevel.elroVo.Browser.BrowserLib;
using Selnevel.iW.Common.Library.Log;
using Selnevel.elroVo.DocumentModel.Common.Thumbnail;
namespace Selnevel.elroVo.Editor.Integrate.CommonProcessor
{
	/// <summary>
	/// キャビネットダイアログ制御クラスです。
	/// </summary>
	/// <creation date="2011/12/14" />
	public class CDtCabinetDialogUtility : IDisposable
	{
		#region Fillds

		/// <summary>
		/// ワーカ完了通知用同期オブジェクト
		/// </summary>
		private AutoResetEvent m_workerCompletedEvent;

		/// <summary>
		/// ワーカ実行結果
		/// </summary>
		private CDtResultData m_workerResult;

		/// <summary>
		/// 破棄済みフラグ
		/// </summary>
		private bool m_disposed;

		#endregion

		#region Constructor

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <creation date="2011/12/14" />
		public CDtCabinetDialogUtility()
		{
			// ワーカ完了通知用同期オブジェクトの初期化
			m_workerCompletedEvent = new AutoResetEvent(false);

			// 破棄済みの初期化
			m_disposed = false;
		}

		#endregion

		#region Methods

		/// <summary>
		/// 開くバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_owner">親ウィンドウ</param>
		/// <param name="libraryFileData">ライブラリファイルデータ</param>
		/// <returns>処理結果</returns>
		/// <creation date="2011/12/14" />
		public CDtResultData RunDownloadSync(Window i_owner, CDtLibraryFileData libraryFileData)
		{
			// Stays null until the worker result arrives, so the end log in finally records null
			// whenever an exception escapes.
			CDtResultData showResult = null;
			try
			{
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_owner, libraryFileData);

				BackgroundWorker worker = null;
				// Dispatcher.Invoke is synchronous, so the lambda has assigned the captured local
				// worker before the next statement runs, whatever thread called this method.
				if (i_owner != null)
				{
					// The cast gives the lambda a concrete parameterless delegate type, which
					// Dispatcher.Invoke(Delegate) needs; MethodInvoker comes from
					// System.Windows.Forms.
					i_owner.Dispatcher.Invoke(
					(MethodInvoker)(() => {
                        worker = CDtBrowserFileUtility.GetDownloadBackgroundWorker(i_owner, libraryFileData);
                    }));
				}
				else
				{
                    // With no owner, the factory runs on the calling thread and receives the null
                    // owner as is.
                    worker = CDtBrowserFileUtility.GetDownloadBackgroundWorker(i_owner, libraryFileData);
				}

				// Blocks this thread until the worker completes, while still processing dispatcher
				// messages; the result is null if the worker failed.
				showResult = runWorkerSync(worker);

				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				// A bare throw keeps the original stack trace, and the finally block still writes
				// the end log.
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// エクスポートバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_owner">親ウィンドウ</param>
		/// <param name="i_dialog">キャビネットファイルダイアログ</param>
		/// <returns>処理結果</returns>
		/// <creation date="2013/02/04" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtResultData RunExportSync(Window i_owner, CDtOpenFileDialog i_dialog)
		{
			CDtResultData showResult = null;
			try
			{
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_owner, i_dialog);
				// GetFileData is called through a cast to CDtFileDialog, so the dialog passed in
				// must convert to that type or the cast throws before any worker is built.
				CDtLibraryFileData libraryFileData = ((CDtFileDialog)i_dialog).GetFileData();

				BackgroundWorker worker = null;
				if (i_owner != null)
				{
					i_owner.Dispatcher.Invoke((MethodInvoker)(() => {
						// This overload uses the factory's two-argument export worker; the
						// original-file-name variant differs only by its DtExportFileNameType
						// argument.
						worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData);
					}));
				}
				else
				{
					worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData);
				}
				showResult = runWorkerSync(worker);
				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// オリジナルファイル名でエクスポートするバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_owner">親ウィンドウ</param>
		/// <param name="i_dialog">キャビネットファイルダイアログ</param>
		/// <returns>処理結果</returns>
		/// <creation date="2014/11/28" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtResultData RunExportSyncForOriginalFileName(Window i_owner, CDtOpenFileDialog i_dialog)
		{
			CDtResultData showResult = null;
			try
			{
				// Logs under the literal class name rather than GetType().Name, so a subclass
				// still logs as this class.
				CDtDefines.Logger.LogFunctionStart("CDtCabinetDialogUtility." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1}", i_owner, i_dialog);
				CDtLibraryFileData libraryFileData = ((CDtFileDialog)i_dialog).GetFileData();

				BackgroundWorker worker = null;
				if (i_owner != null)
				{
					i_owner.Dispatcher.Invoke((MethodInvoker)(() =>
					{
						// DtExportOriginalDocument is the only difference from
						// RunExportSync(Window, CDtOpenFileDialog).
						worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData, DtExportFileNameType.DtExportOriginalDocument);
					}));
				}
				else
				{
					worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData, DtExportFileNameType.DtExportOriginalDocument);
				}
				showResult = runWorkerSync(worker);
				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd("CDtCabinetDialogUtility." + CIwLogger.GetMethodName(), "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// SaveAsバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <creation date="2012/02/05" />
		/// <param name="i_owner">オーナーウィンドウ</param>
		/// <param name="i_libraryFileData">保存先のライブラリデータ</param>
		/// <returns>キャビネット処理結果 (キャビネットクラス)</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtResultData RunSaveAsSync(Window i_owner, CDtLibraryFileData i_libraryFileData)
		{
			// Holds the worker result for both the return value and the end log.
			CDtResultData showResult = null;

			try
			{
				//// ログ:開始
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}",
					i_owner, i_libraryFileData);

				// ライブラリデータからワーカーを取得
				BackgroundWorker worker = null;
				// This overload builds its worker from the library data alone, with no annotation,
				// page or thumbnail arguments.
				if (i_owner != null)
				{
					i_owner.Dispatcher.Invoke((MethodInvoker)(() => {
						worker = CDtBrowserFileUtility.GetSaveAsFilePathCreateBusinessWorker(i_owner, i_libraryFileData);
					}));
				}
				else
				{
					worker = CDtBrowserFileUtility.GetSaveAsFilePathCreateBusinessWorker(i_owner, i_libraryFileData);
				}
				// ワーカーを同期実行する
				showResult = runWorkerSync(worker);

				// ワーカの返却値を戻す
				return showResult;
			}
			catch (Exception ex)
			{
				//// ログ:エラー
				CDtDefines.Logger.LogErrorException(ex);
				// Rethrown after logging so that callers see the original exception.
				throw;
			}
			finally
			{
				//// ログ:終了
				CDtDefines.Logger.LogFunctionEnd( GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Return = {0}"
					, showResult);
			}
		}

		/// <summary>
		/// SaveAsバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_owner">保存ダイアログの親</param>
		/// <param name="libraryFileData">アノテーション情報を更新するライブラリファイルデータ</param>
		/// <param name="i_annotationTextList">アノテーション情報</param>
        /// <param name="i_hasAnnotation">アノテーション情報を引き継ぐかどうか(true:引き継ぐ　false:引き継がない)</param>
        /// <param name="i_totalPageNum">PDFの総ページ数</param>
        public CDtResultData RunSaveAsSync(Window i_owner, CDtLibraryFileData libraryFileData, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum)
        {
            // Passes a null thumbnail set, so this overload behaves like the six-argument one
            // called with null.
            return RunSaveAsSync(i_owner, libraryFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum, null);
        }

        /// <summary>
        /// SaveAsバックグラウンドワーカを同期実行する。
        /// </summary>
        /// <param name="i_owner">保存ダイアログの親</param>
        /// <param name="libraryFileData">アノテーション情報を更新するライブラリファイルデータ</param>
        /// <param name="i_annotationTextList">アノテーション情報</param>
        /// <param name="i_hasAnnotation">アノテーション情報を引き継ぐかどうか(true:引き継ぐ　false:引き継がない)</param>
        /// <param name="i_totalPageNum">PDFの総ページ数</param>
        /// <param name="modelPdfThumbnailSet">PDFのサムネイル情報のクラス</param>
        /// <creation date="2012/02/05" />
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtResultData RunSaveAsSync(Window i_owner, CDtLibraryFileData libraryFileData, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum,
            CDtPDFThumbnailSet modelPdfThumbnailSet)
        {
            CDtResultData showResult = null;

            try
            {
                // The thumbnail set is not part of the start log; only the first five arguments
                // are written.
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                    , i_owner, libraryFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum);

                BackgroundWorker worker = null;
                if (i_owner != null)
                {
                    i_owner.Dispatcher.Invoke((MethodInvoker)(() =>
                    {
                        // The annotation update type is always Extract on this save-as path. It is not
                        // taken from the caller.
                        worker = CDtBrowserFileUtility.GetSaveAsBackgroundWorker(i_owner, libraryFileData, DtAnnotationUpdateType.Extract, i_annotationTextList, i_hasAnnotation, i_totalPageNum, modelPdfThumbnailSet);
                    }));
                }
                else
                {
                    worker = CDtBrowserFileUtility.GetSaveAsBackgroundWorker(i_owner, libraryFileData, DtAnnotationUpdateType.Extract, i_annotationTextList, i_hasAnnotation, i_totalPageNum, modelPdfThumbnailSet);
                }
                // Same wait as the other run methods, so a failed worker yields null rather than
                // an exception.
                showResult = runWorkerSync(worker);

                return showResult;
            }
            catch (Exception ex)
            {
                //// ログ:エラー
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                //// ログ:終了
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                    , showResult);
            }
        }

        /// <summary>
        /// 保存バックグラウンドワーカを同期実行する。
        /// </summary>
        /// <creation date="2011/12/14" />
        /// <param name="i_owner">保存ダイアログの親</param>
        /// <param name="libraryFileData">アノテーション情報を更新するライブラリファイルデータ</param>
        /// <param name="i_annotationTextList">アノテーション情報</param>
        /// <param name="i_hasAnnotation">アノテーション情報を引き継ぐかどうか(true:引き継ぐ　false:引き継がない)</param>
        /// <param name="i_totalPageNum">PDFの総ページ数</param>
        /// <param name="modelPdfThumbnailSet">PDFのサムネイル情報のクラス</param>
        [SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
        public CDtResultData RunSaveSync(Window i_owner, CDtLibraryFileData libraryFileData, StringCollection i_annotationTextList, bool i_hasAnnotation, long i_totalPageNum,
            CDtPDFThumbnailSet modelPdfThumbnailSet)
        {
            CDtResultData showResult = null;

            try
            {
                //// ログ:開始
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}"
                    , i_owner, libraryFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum);

                BackgroundWorker worker = null;
                if (i_owner != null)
                {
                    i_owner.Dispatcher.Invoke((MethodInvoker)(() =>
                    {
                        // The save path uses the Iwx update worker and passes no annotation update
                        // type, unlike the save-as overload above.
                        worker = CDtBrowserFileUtility.GetIwxUpdateBackgroundWorker(i_owner, libraryFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum, modelPdfThumbnailSet);
                    }));
                }
                else
                {

                    worker = CDtBrowserFileUtility.GetIwxUpdateBackgroundWorker(i_owner, libraryFileData, i_annotationTextList, i_hasAnnotation, i_totalPageNum, modelPdfThumbnailSet);
                }

                // Returns when workerCompleted has signalled, with whatever result it stored.
                showResult = runWorkerSync(worker);

                return showResult;
            }
            catch (Exception ex)
            {
                //// ログ:エラー
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                //// ログ:終了
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "."
                    + MethodBase.GetCurrentMethod().Name, "Return = {0}"
                    , showResult);
            }
        }

		/// <summary>
		/// エクスポートバックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_owner">親ウィンドウ</param>
		/// <param name="i_dialog">キャビネットファイルダイアログ</param>
		/// <param name="i_exportPaths">エクスポート先ファイルパスリスト</param>
		/// <returns>処理結果</returns>
		/// <creation date="2014/11/28" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtResultData RunExportSync(Window i_owner, CDtFolderBrowserDialog i_dialog, string[] i_exportPaths)
		{
			CDtResultData showResult = null;

			CDtLibraryFileData libraryFileData = null;
			Exception exception = null;

			try
			{
				// Checked first so that a missing dialog fails before any dispatcher call; the
				// finally block then logs a null result.
				if (i_dialog == null)
				{
					throw new ArgumentNullException("i_dialog");
				}

				if (i_owner != null)
				{
					// Any exception thrown by GetFileData on the window's thread is caught there
					// and kept in the captured variable, so it is rethrown below on the calling
					// thread instead of escaping through Dispatcher.Invoke.
					i_owner.Dispatcher.Invoke((MethodInvoker)(() => {
						try
						{
							libraryFileData = i_dialog.GetFileData();
						}
						catch (Exception ex)
						{
							exception = ex;
						}
					}));
				}
				else
				{
					// Without an owner, an exception from GetFileData propagates directly and the
					// variable stays null.
					libraryFileData = i_dialog.GetFileData();
				}

				if (exception == null)
				{
					// Reached only when GetFileData succeeded. Serial is passed as
					// the worker mode along with the caller's export paths.
					showResult = RunExportSync(i_owner, libraryFileData, i_exportPaths, DtExportBackgroundWorkerMode.Serial);
					return showResult;
				}
				else
				{
					// Rethrows the exception captured on the window's thread.
					throw exception;
				}
			}
			finally
			{
				// Only the end of this method is logged, with no start or error entry here; the
				// overload it delegates to writes its own start, error and end logs.
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}

		/// <summary>
        /// エクスポートバックグラウンドワーカを実行する。
        /// </summary>
        /// <creation date="2012-06-29" />
		/// <param name="i_owner">親ウィンドウ</param>
		/// <param name="libraryFileData">ライブラリファイルデータ</param>
		/// <param name="i_exportPaths">エクスポート先ファイルパスリスト</param>
		/// <param name="i_exportBGWorkerMode">処理モード</param>
		/// <returns>処理結果</returns>
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		public CDtResultData RunExportSync(Window i_owner, CDtLibraryFileData libraryFileData, string[] i_exportPaths, DtExportBackgroundWorkerMode i_exportBGWorkerMode)
		{
			CDtResultData showResult = null;

			try
			{
				// The export paths and the mode are passed to the factory unchanged; this overload
				// does not inspect them.
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3}", i_owner, libraryFileData, i_exportPaths, i_exportBGWorkerMode);

				BackgroundWorker worker = null;
				if (i_owner != null)
				{
					i_owner.Dispatcher.Invoke(
					(MethodInvoker)(() => {
						// The mode chosen by the caller, for example Serial from the folder-dialog
						// overload, decides which export worker the factory builds.
						worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData, i_exportPaths, i_exportBGWorkerMode);
					}));
				}
				else
				{
					worker = CDtBrowserFileUtility.GetExportBackgroundWorker(i_owner, libraryFileData, i_exportPaths, i_exportBGWorkerMode);
				}
				showResult = runWorkerSync(worker);

				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}
        
		/// <summary>
        /// 開いたファイルの後終了処理を行う
        /// </summary>
        /// <creation date="2012-07-06" />
        /// <param name="i_owner">親ウィンドウ</param>
        /// <param name="libraryFileData">ライブラリファイルデータ</param>
        /// <param name="isModified">変更有無</param>
        /// <returns>処理結果</returns>
		public CDtResultData Finalize(Window i_owner, CDtLibraryFileData libraryFileData, bool isModified)
		{
            CDtResultData showResult = null;

            try
            {
                CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_owner, libraryFileData, isModified);

				// 既に終了AP実行済みの場合は何もしない
				if(string.IsNullOrEmpty(libraryFileData.RootLibraryLocation) && string.IsNullOrEmpty(libraryFileData.RootLocation))
				{
					return new CDtResultData(DtResultType.Failure);
				}

                // The worker is created on the owner's thread when an owner exists, as in the
                // other run methods.
                BackgroundWorker worker = null;
                if (i_owner != null)
                {
					i_owner.Dispatcher.Invoke(
						(MethodInvoker)(() => {
							worker = CDtBrowserFileUtility.GetFinalizeBackgroundWorker(i_owner, libraryFileData, isModified);
						}));
				}
				else
				{
                    worker = CDtBrowserFileUtility.GetFinalizeBackgroundWorker(i_owner, libraryFileData, isModified);
                }
                showResult = runWorkerSync(worker);

                return showResult;
            }
            catch (Exception ex)
            {
                CDtDefines.Logger.LogErrorException(ex);
                throw;
            }
            finally
            {
                CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
            }
        }

		/// <summary>
		/// 開いたファイルの後終了処理を行う
		/// </summary>
		/// <param name="i_ownerWindowInfo">親ウィンドウ情報</param>
		/// <param name="libraryFileData">ライブラリファイルデータ</param>
		/// <param name="isModified">変更有無</param>
		/// <returns>処理結果</returns>
		/// <create>2013/04/28</create>
		public CDtResultData Finalize(CDtBrowserDialogOwnerWindowInfo i_ownerWindowInfo, CDtLibraryFileData libraryFileData, bool isModified)
		{
			CDtResultData showResult = null;

			try
			{
				// This overload takes owner information instead of a window; the guard below
				// matches the window overload.
				CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + CIwLogger.GetMethodName(), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_ownerWindowInfo, libraryFileData, isModified);

				// 既に終了AP実行済みの場合は何もしない
				if(string.IsNullOrEmpty(libraryFileData.RootLibraryLocation) && string.IsNullOrEmpty(libraryFileData.RootLocation))
				{
					return new CDtResultData(DtResultType.Failure);
				}

				BackgroundWorker worker = null;
				// Both the info object and its OwnerWindow must be non-null to marshal; otherwise
				// the factory runs on the calling thread and still receives the info object, even
				// one with no window.
				if (i_ownerWindowInfo != null && i_ownerWindowInfo.OwnerWindow != null)
				{
					i_ownerWindowInfo.OwnerWindow.Dispatcher.Invoke(
						(MethodInvoker)(() =>
						{
							// The whole info object, not just its window, is handed to the
							// factory.
							worker = CDtBrowserFileUtility.GetFinalizeBackgroundWorker(i_ownerWindowInfo, libraryFileData, isModified);
						}));
				}
				else
				{
					worker = CDtBrowserFileUtility.GetFinalizeBackgroundWorker(i_ownerWindowInfo, libraryFileData, isModified);
				}
				showResult = runWorkerSync(worker);

				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + CIwLogger.GetMethodName(), "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// バックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_worker">バックグラウンドワーカ</param>
		/// <returns>処理結果</returns>
		/// <creation date="2011/12/14" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		private CDtResultData runWorkerSync(BackgroundWorker i_worker)
		{
			CDtResultData showResult = null;

			try
			{
				// Local start and end logging is used here because this is a private helper.
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_worker);

				// Every public run method reaches the worker through this overload, so
				// DtProcessType.Show is always the argument the worker's DoWork handler receives.
				showResult = this.runWorkerSync(DtProcessType.Show, i_worker);

				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// バックグラウンドワーカを同期実行する。
		/// </summary>
		/// <param name="i_processType">処理タイプ</param>
		/// <param name="i_worker">バックグラウンドワーカ</param>
		/// <returns>処理結果</returns>
		/// <creation date="2011/12/14" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		private CDtResultData runWorkerSync(DtProcessType i_processType, BackgroundWorker i_worker)
		{
			try
			{
				// Two things must happen in order here: the handler is attached before the worker
				// starts, and the event is reset before the worker can signal it.
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_processType, i_worker);

				// The handler is added to the worker passed in on each call, and this instance's
				// shared fields receive its result.
				i_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerCompleted);
				// Clears any leftover signal so that the wait below ends only on this run's
				// completion; resetting after RunWorkerAsync could erase a signal from a worker
				// that had already finished.
				m_workerCompletedEvent.Reset();
				// The process type becomes DoWorkEventArgs.Argument on the worker thread.
				i_worker.RunWorkerAsync(i_processType);

				// Waits in 100 ms slices and pumps messages between them. When this thread is a
				// WPF UI thread, BackgroundWorker posts RunWorkerCompleted back to it, so without
				// pumping the handler could never run and the wait would not end. For example, a
				// worker that takes 250 ms leads to about three timeouts with pumps. The signal is
				// set during a pump, the next WaitOne returns true, and the AutoResetEvent clears
				// itself.
				while (!m_workerCompletedEvent.WaitOne(100))
				{
					doEvents();
				}

				// Reads the shared field that workerCompleted wrote just before signalling.
				return m_workerResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", m_workerResult);
			}
		}

		/// <summary>
		/// メッセージをディスパッチする。
		/// </summary>
		/// <creation date="2011/12/14" />
		[SecurityPermission(SecurityAction.Demand, Unrestricted = true)]
		private void doEvents()
		{
			// Pushes a nested dispatcher frame and queues exitFrames at Background priority to end
			// it. Work queued at higher priorities, such as input and rendering, is therefore
			// processed before the frame exits, and the frame returns once that work is done.
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

				// フレームの作成
				DispatcherFrame frame = new DispatcherFrame();

				// デリゲート処理完了時に呼ばれる処理の指定
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(exitFrames), frame);

				// 現在のフレームを開始
				Dispatcher.PushFrame(frame);
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// フレームを抜ける。
		/// </summary>
		/// <param name="i_frame">抜けるフレーム</param>
		/// <returns>処理結果</returns>
		/// <creation date="2011/12/14" />
		private object exitFrames(object i_frame)
		{
			object showResult = null;

			try
			{
				// Setting Continue to false makes the Dispatcher.PushFrame call in doEvents
				// return; the null return value is not used by the dispatcher operation.
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", i_frame);

				((DispatcherFrame)i_frame).Continue = false;

				return showResult;
			}
			catch (Exception ex)
			{
				CDtDefines.Logger.LogErrorException(ex);
				throw;
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Return = {0}", showResult);
			}
		}

		/// <summary>
		/// ワーカ完了時に通知されるイベントハンドラー。
		/// </summary>
		/// <param name="i_sender">送信元オブジェクト</param>
		/// <param name="i_eventArgs">ワーカ完了イベントデータ</param>
		/// <creation date="2011/12/14" />
		private void workerCompleted(Object i_sender, RunWorkerCompletedEventArgs i_eventArgs)
		{
			try
			{
				// Error is checked before Result is read because
				// RunWorkerCompletedEventArgs.Result throws when the worker ended with an
				// exception.
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0} : Argument2 = {1}", i_sender, i_eventArgs);

				// The result is null when the worker ended with an error, stored no result or a
				// result of another type, and that null is what the run methods return.
				m_workerResult = (i_eventArgs.Error == null) ? i_eventArgs.Result as CDtResultData : null;

				// Signalling wakes the wait loop in runWorkerSync. The result is stored before the
				// signal so that the loop reads this run's result.
				m_workerCompletedEvent.Set();
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion

		#region IDisposable メンバ

		/// <summary>
		/// オブジェクトを開放する。
		/// </summary>
		/// <creation date="2011/12/14" />
		public void Dispose()
		{
			// Runs the shared cleanup and suppresses finalization, so the protected overload runs
			// once with disposing true.
			CDtDefines.Logger.LogFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);

			Dispose(true);
			System.GC.SuppressFinalize(this);

			CDtDefines.Logger.LogFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
		}

		/// <summary>
		/// オブジェクトを開放する。
		/// </summary>
		/// <param name="disposing">リソースの解放指定フラグ</param>
		/// <creation date="2011/12/14" />
		protected virtual void Dispose(bool disposing)
		{
			try
			{
				CDtDefines.Logger.LogLocalFunctionStart(GetType().Name + "." + MethodBase.GetCurrentMethod().Name, "Argument1 = {0}", disposing);

				// m_disposed makes repeated Dispose calls do nothing.
				if (!m_disposed)
				{
					// The event is closed only on explicit disposal, never from the false path.
					if (disposing)
					{
						if (m_workerCompletedEvent != null)
						{
							// After this call a new run would fail, because the closed event
							// cannot be reset or waited on.
							m_workerCompletedEvent.Close();
						}
					}

					m_disposed = true;
				}
			}
			finally
			{
				CDtDefines.Logger.LogLocalFunctionEnd(GetType().Name + "." + MethodBase.GetCurrentMethod().Name);
			}
		}

		#endregion
	}
}
