/*
 * Forwards requests from the editor process to the separate viewer process through a remote proxy
 * object, and reports whether that viewer process is running by probing a named mutex. Nearly
 * every public method follows one pattern: log entry, get the proxy through getBrowserRemotoObject
 * under a shared lock, call the matching proxy method only when the proxy is non-null, log and
 * swallow any exception, then log exit in finally. Value-returning methods fall back to a default
 * when no proxy is available or a call fails, so callers often cannot tell an unreachable viewer
 * from a negative answer. ExecutePdfCommand handles select-all locally in the thumbnail viewer and
 * forwards other commands only for the edit preview window. s_lockObject is the only state shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Selnevel.iW.Common.Library.Log;

using Selnevel.elroVo.Browser.Common;
using Selnevel.elroVo.Editor.Integrate.DocumentModel;
using Selnevel.elroVo.Editor.Integrate.Common;
using Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer;
using System.Threading;

namespace Selnevel.elroVo.Editor.Integrate.Preview {
    /// <summary>
    /// プロセス間通信 [C#側] のマネージャークラスです。
    /// </summary>
    public static class CDtBrowserProcessManager {

        /// <summary>
        /// ログ出力用クラス名
        /// </summary>
        private const string ThisClassName = "CDtBrowserProcessManager.";

        /// <summary>
        /// Lock Object
        /// </summary>
        private static object s_lockObject = new object();

        #region メソッド実装

        /// <summary>
        /// ビューワプロセスが起動されているかを返します。
        /// </summary>
        /// <returns>判定結果</returns>
        public static bool IsRunningBrowserProcess() {

            // The mutex is declared outside try so that finally can release and close whatever
            // CreateMainBrowserMutex returned, even when a later step throws.
            System.Threading.Mutex mutex = null;
            // ret also steers the finally block: while it is false this call is treated as the
            // owner of the mutex and releases it; once it is true another holder owns the mutex
            // and only Close runs.
            bool ret = false;
            try {
                mutex = CDtBrowserUtility.CreateMainBrowserMutex();

                // WaitOne with a zero timeout tests the mutex without blocking and returns true
                // when this thread acquires it, meaning nobody else holds it. The negation makes
                // ret true only when acquisition failed, which is taken as the viewer process
                // running. If the previous holder exited without releasing, WaitOne throws
                // AbandonedMutexException; the general catch logs it and returns false, ret stays
                // false, and finally releases the mutex this thread now owns.
                ret = !mutex.WaitOne(0, false);

                if (ret) {
                    // Only the running case writes a comment entry; the not-running case returns
                    // with no log line.
                    CDtDefines.Logger.LogComment
                        (
                            15,
                            "BrowserProcess is Running. " +
                            "at {0}",
                            ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name)
                         );
                }

                // The value is fixed here before finally runs, so releasing or closing the mutex
                // cannot change what the caller receives.
                return ret;
            } catch (System.UnauthorizedAccessException ex) {
                //既に存在する場合は アクセス権無しのため例外が発生するので例外をログだけ出して返す。
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            } catch (Exception ex) {
                // Any other failure, including one from CreateMainBrowserMutex itself, is reported
                // as not running.
                CDtDefines.Logger.LogErrorException(ex);
                return false;
            } finally {
                if (mutex != null) {
                    // Release is attempted whenever ret is false, including exception paths where
                    // WaitOne never acquired the mutex; ReleaseMutex then throws because this
                    // thread is not the owner, and the empty catch discards that.
                    if (!ret) {
                        try {
                            mutex.ReleaseMutex();
                        } catch (Exception) {
                        }
                    }
                    try {
                        // Close runs in every case so the handle is freed whether or not this call
                        // acquired the mutex.
                        mutex.Close();
                    } catch (Exception) {
                    }
                }
            }
        }

        /// <summary>
        /// Pingの代わりにビューワプロセスにメソッドを呼び出すことでプロセスの生存確認を行います。
        /// </summary>
        public static void PingBrowserProcess() {
            try {
                // Liveness is checked by making an ordinary remote call rather than a network
                // ping.
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
                
                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                // A null proxy means getBrowserRemotoObject already failed and logged; the request
                // is then dropped without any further signal. Every forwarding method below relies
                // on this same check.
                if (obj != null) {
                    obj.PingBrowserProcess();
                }
            } catch (Exception ex) {
                // The exception is logged and not rethrown, so this method returns normally
                // whether or not the viewer answered; the caller learns nothing from the outcome.
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                // The end entry is written in finally on every path, so start and end log lines
                // stay paired even after an exception.
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセス上にメッセージボックスを表示します
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_previewWindow">プレビューウィンドウ指定</param>
        /// <param name="i_messageId">メッセージID</param>
        /// <param name="args">メッセージ中にパラメータが含まれる場合に指定</param>
        public static void ShowMessageBox(string i_libraryPath, DtPreviewWindow i_previewWindow, string i_messageId, params object[] args) {
            try {
                // Only the first three arguments are logged; the params array args goes to the
                // viewer without being recorded.
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_libraryPath, i_previewWindow, i_messageId);

                //ビューワプロセスにIPCでメッセージボックス表示を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // args is passed on as one object array alongside the message id; no
                    // formatting of the message happens in this process.
                    obj.ShowMessageBox(i_libraryPath, i_previewWindow, i_messageId, args);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// プレビュー設定を更新します。
        /// </summary>
        /// <param name="i_previewSettingData">プレビュー設定</param>
        /// <param name="i_selectPages">可視化した文書</param>
        /// <param name="i_totalPage">全体ページ数</param>
        /// <param name="i_angleType">回転情報</param>
        /// <param name="i_previewWindow">ウィンドウ位置</param>
        public static void UpdateProperty(CDtPreviewSettingData i_previewSettingData, IList<int> i_selectPages, int i_totalPage, DtRotateAngleType i_angleType, DtPreviewWindow i_previewWindow) {

            try {
                // All five arguments are logged through their ToString output, so the list and
                // settings object appear as whatever their types print.
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2} : Argument4 = {3} : Argument5 = {4}", i_previewSettingData, i_selectPages, i_totalPage, i_angleType, i_previewWindow);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The rotation enum is cast to int before crossing the process boundary, so
                    // the receiving side gets a plain integer; renumbering DtRotateAngleType
                    // members changes the values the viewer receives.
                    obj.UpdateProperty(i_previewSettingData, i_selectPages, i_totalPage, (int)i_angleType, i_previewWindow);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// プレビュー設定を更新します。
        /// </summary>
        /// <param name="i_isEditPreview">参照プレビュー：false、編集プレビュー：true</param>
        /// <param name="i_isModified">更新フラグ</param>
        public static void UpdateProperty(bool i_isEditPreview, bool i_isModified) {

            try {
                // Only i_isEditPreview is logged; i_isModified is sent but not recorded.
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_isEditPreview);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    obj.UpdateProperty(i_isEditPreview, i_isModified);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// プレビュー設定を更新します。
        /// </summary>
        /// <param name="i_undoRedoType">Undo, Redoの実行有無</param>
        public static void UpdateProperty(DtUndoRedoType i_undoRedoType) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_undoRedoType);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // Overload resolution picks this method only for a DtUndoRedoType argument; a
                    // plain int value selects the zoom overload below instead.
                    obj.UpdateProperty(i_undoRedoType);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// プレビュー設定を更新します。
        /// </summary>
        /// <param name="i_zoomMaxZoomRate">最大倍率</param>
        public static void UpdateProperty(int i_zoomMaxZoomRate) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_zoomMaxZoomRate);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The maximum zoom rate is forwarded unchanged; no range check is made in this
                    // process.
                    obj.UpdateProperty(i_zoomMaxZoomRate);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 表示を行う
        /// </summary>
        /// <param name="i_displayType">表示種別</param>
        /// <param name="i_filePath">表示ファイルパス</param>
        /// <param name="i_previewWindow">プレビューウィンドウ</param>
        public static void DisplayMessage(DtDisplayMessageType i_displayType, string i_filePath, DtPreviewWindow i_previewWindow) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_displayType, i_filePath, i_previewWindow);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // Display type, file path and window are forwarded as given; this process does
                    // no interpretation of the display type.
                    obj.DisplayMessage(i_displayType, i_filePath, i_previewWindow);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 自動でファイル一覧の更新を行う
        /// </summary>
        /// <param name="i_libraryPath">ライブラリパス</param>
        /// <param name="i_autoUpdateType">更新タイプ</param>
        public static void AutoUpdateFileListView(string i_libraryPath, DtAutoUpdateType i_autoUpdateType) {
            try {
                // Only the library path is logged; the update type is forwarded but not recorded.
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_libraryPath);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    obj.AutoUpdateFileListView(i_libraryPath, i_autoUpdateType);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ドラッグ中フラグを設定します。
        /// </summary>
        /// <param name="i_dragging">シェープ操作中はfalse</param>
        public static void SetDragging(bool i_dragging) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_dragging);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The flag is forwarded as given; if the call fails nothing is retried, so the
                    // only later correction is another SetDragging call.
                    obj.SetDragging(i_dragging);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセスのキー入力をエディタプロセス側で実行します。
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        public static void ExecutePdfCommand(int i_commandId) {
            //ビューワプロセスのキーボードでのコマンド実施
            ExecutePdfCommand(i_commandId, string.Empty);
        }

        /// <summary>
        /// ビューワプロセスのキー入力をエディタプロセス側で実行します。
        /// </summary>
        /// <param name="i_commandId">コマンドID</param>
        /// <param name="i_id">ID</param>
        public static void ExecutePdfCommand(int i_commandId, string i_id) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1}", i_commandId, i_id);

                // The thumbnail viewer decides where the command runs; when GetThumbnailViewer
                // returns null none of the three branches match and the command is dropped.
                Selnevel.elroVo.Editor.Integrate.Preview.ThumbnailViewer.CDtMainWindow thumbnailViewer = CDtEditorPreviewManager.GetThumbnailViewer();

                // The DtCommandId members are converted to int so they can be compared with the
                // raw integer command id coming from the caller or from ExecuteCommand.
                int commandIdSelectAll = System.Convert.ToInt32(DtCommandId.PDFVIEWCOMMAND_SELECTALL, Thread.CurrentThread.CurrentCulture);
                int commandIdMoves = System.Convert.ToInt32(DtCommandId.PDFVIEWCOMMAND_MOVES, Thread.CurrentThread.CurrentCulture);
                // Branch order matters: select-all is handled locally first, so while the
                // thumbnail viewer holds keyboard focus Ctrl+A selects every document here and
                // never reaches the viewer process, even for the edit preview. Example: an id
                // equal to PDFVIEWCOMMAND_SELECTALL with focus inside the viewer runs
                // SelectDocumentAll and nothing else.
                if (thumbnailViewer != null && thumbnailViewer.IsKeyboardFocusWithin && commandIdSelectAll == i_commandId) {
                    //Ctrl+Aを実行
                    thumbnailViewer.EditorPreviewManager.SelectDocumentAll();
                } else if (thumbnailViewer != null && thumbnailViewer.m_controlToolBar.PopupZoomLevel != null && thumbnailViewer.m_controlToolBar.PopupZoomLevel.IsOpen && commandIdSelectAll == i_commandId) {
                    //PopopにFocusはないが開いていた時はPopupを閉じて、Ctrl+A実行
                    thumbnailViewer.PreviewPanel.PreviewArea.ClosePreviewPanelPopup();
                    // This branch catches select-all when focus is not within the viewer but the
                    // zoom-level popup is open, which the first test would miss; the popup is
                    // closed before the selection is made.
                    thumbnailViewer.EditorPreviewManager.SelectDocumentAll();

                } else if (thumbnailViewer != null && thumbnailViewer.PreviewWindowType.Equals(DtPreviewWindow.EditPreview)) {
                    //プロセス間通信でビューワプロセスにメソッドコールしてキーボードコマンド処理を実行する
                    IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                    if (obj != null) {

                        // Only the moves command carries i_id, sent through ExecuteMovesShortcut;
                        // every other id, including select-all when neither local branch matched,
                        // goes through the viewer's ExecutePdfCommand. Windows other than the edit
                        // preview never reach here, so their commands are dropped unless they were
                        // a locally handled select-all.
                        if (commandIdMoves.Equals(i_commandId)) {
                            obj.ExecuteMovesShortcut(i_id);
                        } else {
                            obj.ExecutePdfCommand(i_commandId);
                        }
                    }
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセスから呼び出されたコマンドを制御する。
        /// </summary>
        /// <param name="sender">呼び出し側</param>
        /// <param name="e">RoutedEventArgs</param>
        public static void ExecuteCommand(object sender, ExecutedRoutedEventArgs e) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                if (e == null) {
                    // When e is null, the check is handed to ValidateArgument and its result
                    // replaces e; what happens to a null argument is decided there.
                    e = CDtBrowserUtility.ValidateArgument<ExecutedRoutedEventArgs>(e, "e");
                }

                // The parameter is expected as a string array; only a two-element array is acted
                // on, and any other length is ignored without a log entry.
                string[] s_arg = e.Parameter as string[];

                if (s_arg.Length.Equals(2)) {
                    string i_commandId = s_arg[0];   //第一引数は値が入る
                    string i_id = s_arg[1];    //第二引数はUI(コンボボックス)選択値が入る
                    // The command id text is parsed with the current culture; non-numeric text
                    // throws and the catch below logs it, so no command runs. Example: an array
                    // holding "12" and "abc" becomes ExecutePdfCommand(12, "abc"), which then
                    // applies its own branch rules.
                    ExecutePdfCommand(System.Convert.ToInt32(i_commandId, Thread.CurrentThread.CurrentCulture), i_id);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセスのTabOrder処理を制御する。
        /// </summary>
        /// <param name="i_focusNavigationDirection">FocusNavigationDirection</param>
        /// <param name="i_previewWindow">プレビューウィンドウ指定</param>
        public static void SetTabOrder(FocusNavigationDirection i_focusNavigationDirection, DtPreviewWindow i_previewWindow) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1}", i_focusNavigationDirection, i_previewWindow);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // Direction and window are forwarded unchanged; no focus change happens in
                    // this process.
                    obj.SetTabOrder(i_focusNavigationDirection, i_previewWindow);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 編集プレビュー用のオフセットを反映する
        /// 基本的に Top により同じ値を Set している
        /// </summary>
        /// <param name="i_horizontalOffset">左上座標X</param>
        /// <param name="i_verticalOffset">左上座標Y</param>
        /// <param name="i_previewWindow">プレビューウィンドウ指定</param>
        public static void SharingOffset(double i_horizontalOffset, double i_verticalOffset, DtPreviewWindow i_previewWindow) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0} : Argument2 = {1} : Argument3 = {2}", i_horizontalOffset, i_verticalOffset, i_previewWindow);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // Both offsets are sent together in one call, so the viewer receives X and Y
                    // as a pair rather than in two separate requests.
                    obj.SharingOffset(i_horizontalOffset, i_verticalOffset, i_previewWindow);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 拡大率設定ダイアログの表示を表示する。
        /// </summary>
        /// <param name="i_zoomSettingArgs">開いていたダイアログの情報</param>
        public static void ShowZoomSettingDialog(CDtZoomSettingArgs i_zoomSettingArgs) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_zoomSettingArgs);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The dialog state object is passed across whole; nothing in it is read here.
                    obj.ShowZoomSettingDialog(i_zoomSettingArgs);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワのメインウィンドウがアクティブ状態か取得を要求する。
        /// </summary>
        /// <returns>ビューワのメインウィンドウのアクティブ状態</returns>
        public static Nullable<bool> IsMainWindowActive() {

            // result starts with no value and keeps it when no proxy is available, so null means
            // the viewer could not be asked, while true or false come only from the viewer's
            // answer.
            Nullable<bool> result = new Nullable<bool>();
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.IsMainWindowActive();
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                // A failure returns false rather than no value, so the two failure modes differ:
                // no proxy gives null, an exception gives false.
                return new Nullable<bool>(false);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ビューワの検索画面ウィンドウがアクティブ状態か取得を要求する。
        /// </summary>
        /// <returns>ビューワの検索画面ウィンドウのアクティブ状態</returns>
        public static Nullable<bool> IsSearchWindowActive() {

            // Same three outcomes as IsMainWindowActive: null without a proxy, the viewer's
            // answer, or false after an exception.
            Nullable<bool> result = new Nullable<bool>();
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.IsSearchWindowActive();
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return new Nullable<bool>(false);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// キーボードコマンド一覧を開くのを要求する。
        /// </summary>
        /// <param name="i_previewWindowType">参照プレビュー</param>
        public static void OpenRibbonKeyTip(DtPreviewWindow i_previewWindowType) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_previewWindowType);

                // Key tips are requested only for the edit preview; for any other window type the
                // call is logged and does nothing.
                if (DtPreviewWindow.EditPreview.Equals(i_previewWindowType)) {
                    //ビューワプロセスにIPCで状態管理を要求
                    IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                    if (obj != null) {
                        obj.OpenRibbonKeyTip();
                    }
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ショートカットキー一覧ウィンドウの表示を要求する。
        /// </summary>
        /// <param name="i_previewWindowType">プレビューウィンドウ指定</param>
        public static void OpenShortcutKeyTip(DtPreviewWindow i_previewWindowType) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_previewWindowType);

                // As with OpenRibbonKeyTip, only the edit preview window is forwarded; other
                // window types are a no-op.
                if (DtPreviewWindow.EditPreview.Equals(i_previewWindowType)) {
                    //ビューワプロセスにIPCで状態管理を要求
                    IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                    if (obj != null) {
                        obj.OpenShortcutKeyTip();
                    }
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ショートカットキー一覧ウィンドウを閉じるのを要求する。
        /// </summary>
        /// <param name="i_previewWindowType">プレビューウィンドウ指定</param>
        public static void CloseShortcutKeyTip(DtPreviewWindow i_previewWindowType) {
            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_previewWindowType);

                // Closing follows the same edit-preview-only rule as opening, so a close for
                // another window type does nothing.
                if (DtPreviewWindow.EditPreview.Equals(i_previewWindowType)) {
                    //ビューワプロセスにIPCで状態管理を要求
                    IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                    if (obj != null) {
                        obj.CloseShortcutKeyTip();
                    }
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセスへ編集開始の命令を送信
        /// </summary>
        public static void EditStart() {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // EditStart and Edit are independent calls; this class does not check that
                    // EditStart was sent before Edit, so any required order is left to callers and
                    // the viewer.
                    obj.EditStart();
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// ビューワプロセスへ編集完了の命令を送信
        /// </summary>
        /// <param name="i_previewEditArgs">編集データ</param>
        public static void Edit(CDtPreviewEditArgs i_previewEditArgs) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Argument1 = {0}", i_previewEditArgs);

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The edit data object is forwarded whole; a failed call leaves only a log
                    // entry and the caller is not told.
                    obj.Edit(i_previewEditArgs);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }

        /// <summary>
        /// 返信番号XMLを作成する。
        /// </summary>
        /// <param name="i_replyNumberXmlPath">返信番号XMLパス</param>
        /// <param name="i_exportPageFilePath">書き出し指摘ページ番号XMLパス</param>
        /// <returns>作成結果、成否に関わらずステータスを返却</returns>
        public static string CreateReplyNumberXmlFile(string i_replyNumberXmlPath, string i_exportPageFilePath) {
            // result stays null both when no proxy is available and when the call throws, so null
            // covers every failure this method sees; a non-null status string comes only from the
            // viewer.
            string result = null;

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.CreateReplyNumberXmlFile(i_replyNumberXmlPath, i_exportPageFilePath);
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 周囲のカーソルを設定する。
        /// </summary>
        /// <param name="i_settingCursor">マウスカーソルパターン</param>
        public static void SetMouseCursor(string i_settingCursor) {

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    // The cursor pattern string is forwarded as-is; unlike most methods here the
                    // argument is not included in the start log entry.
                    obj.SetMouseCursor(i_settingCursor);
                }
            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }

        }

        /// <summary>
        /// ファイルのキャッシュの変更時刻を照らし合わせる。
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイル</param>
        /// <returns>ステータスを返却</returns>
        public static CDtIpcResultData CheckCacheDateTime(string i_libraryFilePath) {

            // Returns null when there is no proxy or the call fails, so callers must check for
            // null before reading the result data.
            CDtIpcResultData result = null;

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.CheckCacheDateTime(i_libraryFilePath);
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// キャッシュデータ更新が必要かどうかを判定する。
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイル</param>
        /// <returns>判定結果</returns>
        public static bool IsNeedUseDataObjectEx(string i_libraryFilePath) {

            // Defaults to false, so a missing proxy or a failed call reads the same as the viewer
            // answering that no cache update is needed.
            bool result = false;

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.IsNeedUseDataObjectEx(i_libraryFilePath);
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// 書き出しファイルパスを取得する。
        /// </summary>
        /// <param name="i_libraryFilePath">ライブラリファイル</param>
        /// <param name="i_filePath">ファイルパス</param>
        /// <param name="i_useSummary">総合指摘機能を使用するかどうか</param>
        /// <returns>結果</returns>
        public static string GetExportFileLeafName(string i_libraryFilePath, string i_filePath, bool i_useSummary) {

            // Starts as string.Empty, which is returned both without a proxy and after a failure;
            // CreateReplyNumberXmlFile returns null in the same cases.
            string result = string.Empty;

            try {
                CDtDefines.Logger.LogFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                //ビューワプロセスにIPCで状態管理を要求
                IDtBrowserRemotoObjectInterface obj = getBrowserRemotoObject();
                if (obj != null) {
                    result = obj.GetExportFileLeafName(i_libraryFilePath, i_filePath, i_useSummary);
                }

                return result;

            } catch (Exception ex) {
                CDtDefines.Logger.LogErrorException(ex);
                return result;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name), "Return = {0}", result);
            }
        }

        /// <summary>
        /// ビューワプロセスオブジェクトを取得する
        /// </summary>
        /// <returns>ビューワプロセスオブジェクト</returns>
        private static IDtBrowserRemotoObjectInterface getBrowserRemotoObject() {
            try {
                CDtDefines.Logger.LogLocalFunctionStart(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));

                // The lock serializes every proxy lookup across threads, and returning from inside
                // it still releases it on exit. It covers only obtaining the proxy, not the remote
                // call the caller makes with it afterwards.
                lock (s_lockObject) {
                    //ビューワプロセスにIPCで状態管理を要求
                    return CDtBrowserUtility.GetBrowserRemotoObject();
                }
            } catch (Exception ex) {
                // Any failure to get the proxy is logged here and returned as null, which every
                // caller treats as a reason to skip the request.
                CDtDefines.Logger.LogErrorException(ex);
                return null;
            } finally {
                CDtDefines.Logger.LogLocalFunctionEnd(ThisClassName + CIwLogger.GetMethodName(System.Reflection.MethodInfo.GetCurrentMethod().Name));
            }
        }
        #endregion
    }
}
