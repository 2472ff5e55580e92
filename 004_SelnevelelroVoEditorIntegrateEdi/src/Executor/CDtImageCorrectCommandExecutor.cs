/*
 * Exposes the editor's image-correction actions (deskew, auto-rotate, Depskle, black-border
 * removal and adjust-all) and two settings dialogs as lazily created ICommand objects, and
 * serializes all of them through one named mutex opened in the constructor. A correction runs
 * along a fixed path: the command calls an executeX method, then executeImageCorrect, which takes
 * the mutex without waiting through beginCorrectCommand, builds the target page list, runs an
 * undo/redo command and releases the mutex in endCorrectCommand. The CanExecute predicates probe
 * the same mutex by acquiring and releasing it at once, so while another thread or process in the
 * session holds it, every command here reports itself disabled. Dispose closes the mutex handle,
 * after which no command can run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows.Input;
using System.Threading;

using Selnevel.iW.Common.Library.Log;
using Selnevel.iW.Common.Library;

using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Configuration;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Integrate.Editor.View;
using Selnevel.elroVo.DocumentModel.ImageModel;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Integrate.Editor.Command;

namespace Selnevel.elroVo.Editor.Integrate.Editor.Executor
{
    /// <summary>
    /// 画像補正コマンド実装クラス
    /// </summary>
    internal class CDtImageCorrectCommandExecutor : IDisposable
    {


        #region " 定数 "

        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtImageCorrectCommandExecutor.";

        /// <summary>
        /// Mutexオブジェクト名(画像補正設定)
        /// </summary>
        private const string SETTING_MUTEX_NAME = @"Local\elroVo.ImageCorrectSetting";

        #endregion


        #region " 内部変数定義 "

        /// <summary>
        /// Dispose済みフラグ
        /// </summary>
        private bool m_disposed;

        /// <summary>
        /// 編集画面パラメータ
        /// </summary>
        private CDtEditorParameter m_editorParameter;

        /// <summary>
        /// 設定ダイアログ多重起動防止用Mutexオブジェクト
        /// </summary>
        private Mutex m_settingMutex;

        /// <summary>
        /// Skew補正コマンド
        /// </summary>
        private ICommand _deskewCommand;

        /// <summary>
        /// 自動回転コマンド
        /// </summary>
        private ICommand _autoRotateCommand;

        /// <summary>
        /// 黒フチ削除コマンド
        /// </summary>
        private ICommand _depskleCommand;

        /// <summary>
        /// 周辺黒フチ除去コマンド
        /// </summary>
        private ICommand _blackBorderCommand;

        /// <summary>
        /// すべてを調整コマンド
        /// </summary>
        private ICommand _adjustAllCommand;

        /// <summary>
        /// 調整設定実行コマンド
        /// </summary>
        private ICommand _adjustSettingCommand;

        /// <summary>
        /// ドット除去設定実行コマンド
        /// </summary>
        private ICommand _despeckleSettingCommand;
        #endregion


        #region " プロパティ "

        /// <summary>
        /// 共通状態ビューモデル
        /// </summary>
        private CDtCommonStatusViewModel CommonStatusViewModel
        {
            // Reads through m_editorParameter on every call, so the constructor must have stored a
            // non-null parameter before any command is created.
            get
            {
                return m_editorParameter.CommonStatusViewModel;
            }
        }

        /// <summary>
        /// 文書ビューモデル
        /// </summary>
        private CDtDocumentViewModel DocumentViewModel
        {
            get
            {
                // Goes through the common status view model each time rather than caching, so a
                // document swapped on that view model is picked up on the next call.
                return m_editorParameter.CommonStatusViewModel.DocumentViewModel;
            }
        }

        /// <summary>
        /// Skew補正コマンド
        /// </summary>
        internal ICommand DeskewCommand
        {
            // The first read creates the command and caches it, and later reads return that same
            // instance. Every binding therefore shares one command and one CanExecute state.
            get
            {
                if (_deskewCommand == null)
                {
                    // Edit-page commands are built with canExecuteImageCorrect, which adds page
                    // and edit-mode checks on top of the mutex probe used by the settings
                    // commands.
                    _deskewCommand = createEditPageCommand(this.executeDeskew, this.canExecuteImageCorrect);
                }
                return _deskewCommand;
            }
        }

        /// <summary>
        /// 自動回転コマンド
        /// </summary>
        internal ICommand AutoRotateCommand
        {
            get
            {
                // Same lazy pattern as DeskewCommand. Only the correction kind that
                // executeAutoRotate passes down differs.
                if (_autoRotateCommand == null)
                {
                    _autoRotateCommand = createEditPageCommand(this.executeAutoRotate, this.canExecuteImageCorrect);
                }

                return _autoRotateCommand;
            }
        }

        /// <summary>
        /// 黒フチ削除コマンド
        /// </summary>
        internal ICommand DepskleCommand
        {
            get
            {
                if (_depskleCommand == null)
                {
                    // Routes to executeDepskle, which requests DtCorrectProcess.Depskle.
                    _depskleCommand = createEditPageCommand(this.executeDepskle, this.canExecuteImageCorrect);
                }
                return _depskleCommand;
            }
        }

        /// <summary>
        /// 周辺黒フチ除去コマンド
        /// </summary>
        internal ICommand BlackBorderCommand
        {
            get
            {
                    if (_blackBorderCommand == null)
                {
                    // Routes to executeBlackBorder, which requests DtCorrectProcess.BlackBorder.
                    _blackBorderCommand = createEditPageCommand(this.executeBlackBorder, this.canExecuteImageCorrect);
                }
                return _blackBorderCommand;
            }
        }

        /// <summary>
        /// すべてを調整コマンド
        /// </summary>
        internal ICommand AdjustAllCommand
        {
            get
            {
                if (_adjustAllCommand == null)
                {
                    // Unlike the single corrections, this command first checks the saved settings
                    // and may open the settings dialog before it corrects anything.
                    _adjustAllCommand = createEditPageCommand(this.executeAdjustAll, this.canExecuteImageCorrect);
                }
                return _adjustAllCommand;
            }
        }

        /// <summary>
        /// 自動調整設定実行コマンド
        /// </summary>
        internal ICommand AdjustSettingCommand
        {
            get
            {
                if (_adjustSettingCommand == null)
                {
                    // Uses the plain relay command rather than the edit-page variant, so it is
                    // gated only by the mutex probe and not by page selection or edit mode.
                    _adjustSettingCommand = createCommand(executeCorrectSetting, canExecuteCorrectSetting);
                }
                return _adjustSettingCommand;
            }
        }

        /// <summary>
        /// ドット除去設定実行コマンド
        /// </summary>
        internal ICommand DespeckleSettingCommand
        {
            get
            {
                if (_despeckleSettingCommand == null)
                {
                    // Gated by the same mutex probe as AdjustSettingCommand, so the two settings
                    // dialogs and all corrections exclude one another.
                    _despeckleSettingCommand = createCommand(executeDespeckleSetting, canExecuteDespeckleSetting);
                }
                return _despeckleSettingCommand;
            }
        }
        
        #endregion


        #region "画像補正コマンド実行クラス、コンストラクタ"

        /// <summary>
        /// 画像補正コマンド実行クラスデフォルトコンストラクタ
        /// (使用させないためPrivateで実装）
        /// </summary>
        private CDtImageCorrectCommandExecutor()
        {

        }

        /// <summary>
        /// 画像補正コマンド実行クラスコンストラクタ
        /// </summary>
        /// <param name="i_editorParameter">編集画面パラメータ</param>
        internal CDtImageCorrectCommandExecutor(CDtEditorParameter i_editorParameter)
        {
            // ログ出力
            string log_method_name = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();
            // The try/finally makes the end log entry appear even if opening the mutex throws.
            try
            {
                // The argument's name is logged as a literal string, not its value.
                CDtDefines.Logger.LogFunctionStart(log_method_name,
                    "Argument1 = {0}", "i_editorParameter");

                // ここから処理開始

                // 引数設定
                this.m_editorParameter = i_editorParameter;

                // 再利用用途Dispose用変数初期化
                this.m_disposed = false;

                // 設定ダイアログ制御用Mutexオブジェクト作成
                this.m_settingMutex = new Mutex(false, CDtImageCorrectCommandExecutor.SETTING_MUTEX_NAME);
            }
            finally
            {
                // ログ出力
                CDtDefines.Logger.LogFunctionEnd(log_method_name);
            }
            
        }
        #endregion

        #region "ToStringメソッド"

        /// <summary>
        /// ToStringメソッド
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // 基底クラスの文字列を返す
            return base.ToString();
        }
        #endregion


        #region "If文を除いたコマンド作成メソッド"

        /// <summary>
        /// 単純パラメータのコマンド作成メソッド
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否確認処理</param>
        /// <returns>作成されたコマンド</returns>
        private ICommand createCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            // コマンド作成
            return new CDtIntegrateRelayCommand(i_execute, i_canExecute, this.CommonStatusViewModel);
        }

        /// <summary>
        /// ページ編集可能コマンド作成メソッド
        /// </summary>
        /// <param name="i_execute">実行処理</param>
        /// <param name="i_canExecute">実行可否確認処理</param>
        /// <returns>作成したコマンド</returns>
        private ICommand createEditPageCommand(Action<object> i_execute, Predicate<object> i_canExecute)
        {
            // コマンド作成
            return new CDtEditPageRelayCommand(i_execute, i_canExecute, this.CommonStatusViewModel, DtEditRelayCommandFunction.CanUpdateView);
        }
        #endregion


        #region "実行メソッド"

        /// <summary>
        /// Skew補正実行
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeDeskew(object i_parameter)
        {
            // Skew補正実行
            executeImageCorrect(DtCorrectProcess.Deskew);
        }

        /// <summary>
        /// 自動回転実行
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeAutoRotate(object i_parameter)
        {
            // 自動回転実行
            executeImageCorrect(DtCorrectProcess.AutoRotate);
        }

        /// <summary>
        /// 黒フチ削除実行
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeDepskle(object i_parameter)
        {
            // 黒フチ削除実行
            executeImageCorrect(DtCorrectProcess.Depskle);
        }

        /// <summary>
        /// 周辺黒フチ除去実行
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeBlackBorder(object i_parameter)
        {
            // 周辺黒フチ除去実行
            executeImageCorrect(DtCorrectProcess.BlackBorder);
        }

        /// <summary>
        /// すべてを調整実行
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeAdjustAll(object i_parameter)
        {
            #region "ローカル変数"

            // メソッドログ出力用文字列
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // 設定クラス
            CDtImageCorrectSettingConfigurator setting;

            // すべて実行可能な補正があるかどうか
            bool existsCorrect;

            #endregion

            // Flow: read the saved settings; if no correction is enabled, show an error, open the
            // settings dialog, reload and check again. Adjust-all runs only if a correction is
            // enabled after that.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name,
                    "Argument1 = {0}", i_parameter);

                // ローカル変数初期化
                setting = new CDtImageCorrectSettingConfigurator();

                // 実行可能な補正があるか確認
                existsCorrect = setting.ExistExecutableCorrect();

                // 実行可能な補正がない場合
                if (!existsCorrect)
                {
                    // エラーメッセージ表示処理
                    string correctEnableErr = CDtMessageBox.FormatErrorCode("ITE", 203);
                    
                    // The message is shown before the dialog opens. If the user still enables
                    // nothing, the method ends silently after the recheck with no second message.
                    // executeSetting takes the mutex itself, so if it is busy the dialog does not
                    // open and the reload yields the same result.
                    CDtMessageBox.ShowMessageBox("MG_ITE_0189", new string[] { correctEnableErr });
                    
                    // 設定ダイアログ起動
                    this.executeSetting();
                    
                    // 設定ダイアログが閉じられたら設定内容を再読み込む
                    setting.ReloadSetting();

                    // 実行可能な補正があるか確認
                    existsCorrect = setting.ExistExecutableCorrect();
                }

                // 実行可能な補正がある場合
                if (existsCorrect)
                {
                    // すべてを調整実行
                    this.executeImageCorrect(DtCorrectProcess.All);
                }
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name);
            }
        }

        /// <summary>
        /// 画像補正処理
        /// </summary>
        /// <param name="i_correctProcess">実行補正種別</param>
        private void executeImageCorrect(DtCorrectProcess i_correctProcess)
        {
            #region "ローカル変数"

            // メソッドログ出力用文字列
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // 操作結果保存（]
            CDtUndoRedoEditResult editResult = null;
            #endregion

            // The outer try logs and swallows every exception except the two rethrown below, so a
            // failed correction does not escape to the command caller.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name,
                    "Argument1 = {0}"
                    , i_correctProcess);

                // 画像補正開始（画像補正実行可否確認が取れた場合のみ実行）
                bool result = this.beginCorrectCommand();
                // If the mutex is busy, the method does nothing and returns without any message.
                // The inner finally, and so endCorrectCommand, runs only when the mutex was
                // actually taken.
                if (result)
                {
                    // The inner finally releases the mutex before the outer catch runs, so the
                    // mutex is freed even when the correction throws.
                    try
                    {
                        // ローカル変数初期化
                        // 操作元処理ID取得

                        string operatorID = this.CommonStatusViewModel.ModeManager.CurrentEditingModeKey;

                        // 画像補正対象のページインデックスリスト
                        List<int> imageCorrectPageIndexList = null;

                        // ページが1つも選択されていない場合は現在表示中ページを対象にする
                       if (this.DocumentViewModel.SelectedPageIndexs.Count == 0)
                       {
                           // If nothing is selected, only the current page is corrected. For
                           // example, with current page 3 and an empty selection, the list is [3];
                           // with pages 2 and 5 selected, the list is a new copy [2, 5]. Because
                           // it is a copy, later selection changes do not alter this run.
                           imageCorrectPageIndexList = new List<int> { this.DocumentViewModel.CurrentPageIndex };
                       }
                       else
                       {
                           // ページが選択されている場合は選択中ページを対象にする
                           imageCorrectPageIndexList = new List<int>(this.DocumentViewModel.SelectedPageIndexs);
                       }

                        // 画像補正イベント引数作成
                        CDtImageCorrectEventArgs imageCorrectEventArgs
                            = new CDtImageCorrectEventArgs(operatorID,i_correctProcess, imageCorrectPageIndexList);

                        // 画像補正Undo/Redoコマンド生成
                        CDtUndoRedoImageCorrectCommand setCommand =
                            new CDtUndoRedoImageCorrectCommand(operatorID, this.CommonStatusViewModel);

                        // 画像補正処理実行
                        editResult = setCommand.Do(imageCorrectEventArgs);

                        // 画像補正結果取得
                        CDtImageCorrectUndoRedoResult correctResult = editResult as CDtImageCorrectUndoRedoResult;

                        // 画像補正結果をUndo/Redo管理急ににコマンドを追加
                        if (correctResult != null && correctResult.ImageCorrectResult == DtCorrectImageResult.Success)
                        {
                            // 画像補正した場合のみUndo/Redo管理にコマンドを格納する
                            this.m_editorParameter.UndoRedoManager.AddCommand(setCommand);
                        }
                    }
                    finally
                    {
                        // 画像補正終了処理
                        this.endCorrectCommand();
                    }
                }
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);

                // メモリアウトエラーの場合はそのままThrow( 応答不能に対応)
                if ((e is OutOfMemoryException) || (e is CDtRestoreImpossibleException))
                {
                    // These two exception types propagate after logging, and the outer finally
                    // still writes the end log.
                    throw;
                }
            }
            finally
            {
                // メソッド終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name);
            }
        }

        /// <summary>
        /// 画像補正実行可否確認
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteImageCorrect(object i_parameter)
        {
            // 戻り値
            bool result = false;

            // Any exception while probing the state is logged and yields false, so a broken state
            // disables the command rather than failing the command system's CanExecute query.
            try
            {

                // ページが存在し、ページ編集が可能な場合、すべてを調整が実行可能
                if ((this.DocumentViewModel.CurrentPageIndex != -1)
                    && !(this.CommonStatusViewModel.ModeManager.CurrentEditingMode.DisableFunction.HasFlag(DtFunction.PageEdit)))
                {
                    // The mutex probe runs only when a page exists (index not -1) and the current
                    // editing mode does not disable PageEdit. Checking in this order avoids
                    // touching the mutex for commands that are disabled anyway.
                    result = this.canExecuteCorrect();
                }
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);
                // 本メソッドで送出された例外は無視して実行可否判定はfalseで抜ける
                result = false;
            }

            // 実行可否を返す
            return result;
        }

        /// <summary>
        /// 自動調整設定実行処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeCorrectSetting(object i_parameter)
        {
            // 画像補正設定実行
            executeSetting();
        }

        /// <summary>
        /// 自動調整設定実行可否確認
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteCorrectSetting(object i_parameter)
        {
            // The settings dialog needs only the mutex to be free. It does not depend on a page
            // being shown.
            return this.canExecuteCorrect();
        }

        /// <summary>
        /// ドット除去設定実行処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        private void executeDespeckleSetting(object i_parameter)
        {
            #region "ローカル変数"

            // ログ出力用メソッド名
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // ドット除去設定画面ViewModel
            CDtImageViewModelBase despeckleSettingViewModel = null;

            #endregion

            // Same structure as executeSetting: acquire the mutex, show the modal dialog, release
            // the mutex, then terminate the view model in the outer finally.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name);

                // 画像補正設定実行可否チェック（画像補正済の場合実行不可）
                bool existsCorrect = this.beginCorrectCommand();
                // When the mutex is busy, the dialog is not shown and the view model stays null,
                // so the finally block has nothing to terminate.
                if (existsCorrect)
                {
                    // 画像補正設定Fail-Safe
                    try
                    {
                        // ローカル変数初期化
                        // ドット除去設定画面ViewModel
                        despeckleSettingViewModel = new CDtDespeckleSettingViewModel(this.CommonStatusViewModel);
                        // Initialize runs before the dialog is bound to the view model. The
                        // matching Terminate is in the outer finally, so it runs even if creating
                        // or showing the dialog throws.
                        despeckleSettingViewModel.Initialize();

                        // ドット除去設定画面
                        CDtDespeckleSettingDialog despeckleSettingDialog = new CDtDespeckleSettingDialog();
                        // Assigns the window returned for the current thread as owner, which ties
                        // the modal dialog to that window.
                        despeckleSettingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                        despeckleSettingDialog.DataContext = despeckleSettingViewModel;

                        // ダイアログ表示
                        despeckleSettingDialog.ShowDialog();
                        // The dialog result is only logged. This method takes no other action
                        // based on it.
                        CDtDefines.Logger.LogCommand(false,
                            despeckleSettingDialog.GetType().FullName, "Result[{0}]",
                            despeckleSettingDialog.DialogResult);
                    }
                    finally
                    {
                        // 画像補正処理完了
                        this.endCorrectCommand();
                    }
                }
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);

                // メモリアウトエラーの場合はそのままThrow( 応答不能に対応)
                if ((e is OutOfMemoryException) || (e is CDtRestoreImpossibleException))
                {
                    throw;
                }
            }
            finally
            {
                // ローカル変数破棄処理
                if (despeckleSettingViewModel != null)
                {
                    // Terminate is called even if the dialog threw, and the reference is then
                    // cleared.
                    despeckleSettingViewModel.Terminate();
                    despeckleSettingViewModel = null;
                }
                // メソッド終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name);
            }
        }

        /// <summary>
        /// ドット除去設定実行可否確認処理
        /// </summary>
        /// <param name="i_parameter">パラメータ</param>
        /// <returns>実行可否</returns>
        private bool canExecuteDespeckleSetting(object i_parameter)
        {
            // 現在画像補正実行可能か判断した結果を返す
            return this.canExecuteCorrect();
        }

        /// <summary>
        /// 画像補正設定実行可否確認
        /// </summary>
        /// <returns>実行可否</returns>
        private bool canExecuteCorrect()
        {
            // 戻り値
            bool result = false;
            // Acquire-and-release probe: WaitOne(0) returns at once, true only if the mutex was
            // free. The finally block releases it, so the probe never leaves the mutex held.
            // Because a Mutex counts acquisitions per thread, the thread that already owns it also
            // gets true, and the paired release keeps its count unchanged.
            try
            {
                // 画像補正処理中判別Mutexアクキワ取得と即時リリース操作
                // ロック取得でき、画像補正中でない場合
                result = this.m_settingMutex.WaitOne(0);
            }
            catch (AbandonedMutexException)
            {
                // 所有権は取得できているため成功として即時解放する
                result = true;
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);

                // 実行不可には関係ない例外であるため何もせず実行不可で処理を続行
                result = false;
            }
            finally
            {
                // Mutexが取得できている場合は即時解放
                if (result)
                {
                    // 取得したMutexを解放
                    this.m_settingMutex.ReleaseMutex();
                }
            }

            // 実行可否を返す
            return result;
        }

        /// <summary>
        /// 画像補正開始処理
        /// </summary>
        /// <returns>処理成功可否</returns>
        /// <remarks>
        /// 本メソッドは処理終了後、必ずendCorrectCommand() を呼ぶことでMutexを解放しなければならない
        /// </remarks>
        private bool beginCorrectCommand()
        {
            // ログ出力用メソッド名
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // 戻り値
            bool result = false;

            try
            {
                // ログファイル出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name);

                // 画像補正処理中判別Mutexアクキワ取得
                result = this.m_settingMutex.WaitOne(0);
                // WaitOne(0) never blocks. A mutex held elsewhere gives false at once instead of
                // waiting, and the callers then skip their work.
                return result;
            }
            catch (AbandonedMutexException)
            {
                // 他のプロセスが終了しなかったスレッドに対してMutexを取得しに言った場合に発生
                // Mutexは取得できているため成功とする
                result = true;
                // An AbandonedMutexException means a previous owner thread ended without releasing
                // the mutex. Ownership still passes to this thread, so the caller must release it
                // like any normal acquisition.
                return result;
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);
                CDtDefines.Logger.LogErrorException(e);

                // メモリアウトエラーの場合はそのままThrow( 応答不能に対応)
                if (e is OutOfMemoryException)
                {
                    // Only OutOfMemoryException is rethrown here. Every other failure becomes
                    // false, so the callers skip their work and never call endCorrectCommand.
                    throw;
                }

                result = false;
                // The finally block still runs after these returns and logs the value of result
                // they returned.
                return result;
            }
            finally
            {
                // ログファイル出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name,
                    "Return = {0}"
                    , result);
            }
        }

        /// <summary>
        /// 画像補正終了処理
        /// </summary>
        /// <remarks>
        /// 本メソッドは画像補正処理終了時に必ず呼び出すこと
        /// </remarks>
        private void endCorrectCommand()
        {
            // ログ出力用メソッド名
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // Must run on the thread that called beginCorrectCommand, because a Mutex can only be
            // released by the thread that owns it. Each successful begin needs exactly one call
            // here.
            try
            {
                // ログファイル出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name);

                // ミューテックス解放
                this.m_settingMutex.ReleaseMutex();
            }
            catch (ApplicationException e)
            {
                // エラーログ出力 本処理では例外を外部送信しない設定のため送信せずにスルー
                CDtDefines.Logger.LogErrorException(e);
            }
            finally
            {
                // ログファイル出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name);
            }
        }

        /// <summary>
        /// 画像補正設定実行処理
        /// </summary>
        private void executeSetting()
        {
            // ログ出力用メソッド名
            string log_method_name
                = CDtImageCorrectCommandExecutor.LOG_CLASS_NAME + CIwLogger.GetMethodName();

            // 画像補正設定画面ViewModel
            CDtImageViewModelBase imageCorrectSettingViewModel = null;

            // Called both from the settings command and from executeAdjustAll. In each case it
            // acquires and releases the mutex itself, so it must not be called while this thread
            // is running a correction that still expects to hold the mutex afterwards.
            try
            {
                // メソッド開始ログ出力
                CDtDefines.Logger.LogLocalFunctionStart(log_method_name);

                // ここから処理開始

                // 画像補正設定実行可否チェック（画像補正済の場合実行不可）
                bool existsCorrect = this.beginCorrectCommand();
                // The settings dialog opens only when no other correction or dialog in this
                // session holds the mutex.
                if (existsCorrect)
                {
                    // 画像補正設定Fail-Safe
                    try
                    {
                        // 画像補正設定画面ViewModel
                        imageCorrectSettingViewModel = new CDtImageCorrectSettingViewModel(this.CommonStatusViewModel);
                        // Initialize runs before the dialog is bound. Terminate in the outer
                        // finally undoes it on every path once the view model exists.
                        imageCorrectSettingViewModel.Initialize();

                        // 画像補正設定画面
                        CDtImageCorrectSettingDialog imageCorrectSettingDialog = new CDtImageCorrectSettingDialog();
                        // Assigns the current thread's window as owner so the modal dialog is tied
                        // to it.
                        imageCorrectSettingDialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                        // The dialog works only through this view model. The editor rereads the
                        // settings afterwards (see executeAdjustAll's ReloadSetting).
                        imageCorrectSettingDialog.DataContext = imageCorrectSettingViewModel;

                        // ダイアログ表示
                        imageCorrectSettingDialog.ShowDialog();
                        // ShowDialog blocks until the dialog closes, and the mutex stays held the
                        // whole time, so every command here stays disabled while the dialog is
                        // open.
                        CDtDefines.Logger.LogCommand(false,
                            imageCorrectSettingDialog.GetType().FullName, "Result[{0}]",
                            imageCorrectSettingDialog.DialogResult);
                    }
                    finally
                    {
                        // 画像補正処理完了
                        this.endCorrectCommand();
                    }
                }
            }
            catch (Exception e)
            {
                // エラーログ出力
                CDtDefines.Logger.LogErrorException(e);

                // メモリアウトエラーの場合はそのままThrow( 応答不能に対応)
                if ((e is OutOfMemoryException) || (e is CDtRestoreImpossibleException))
                {
                    // Any other exception is logged and swallowed, so executeAdjustAll goes on to
                    // reload the settings even after a failed dialog.
                    throw;
                }
            }
            finally
            {
                // ローカル変数破棄処理
                if (imageCorrectSettingViewModel != null)
                {
                    // Runs after endCorrectCommand, so the view model is terminated only after the
                    // mutex has been released.
                    imageCorrectSettingViewModel.Terminate();
                    imageCorrectSettingViewModel = null;
                }

                // ここから処理終了

                // メソッド終了ログ出力
                CDtDefines.Logger.LogLocalFunctionEnd(log_method_name);
            }
        }
        #endregion


        #region "Dispose"

        /// <summary>
        /// Disposeメソッド
        /// </summary>
        public void Dispose()
        {
            // Disposeパターンに基づくDisposeメソッド
            Dispose(i_disposeManaged: true);

            // Dispose完了後にDestructorが呼ばれないようにする
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// DisposeImplementationメソッド
        /// </summary>
        private void Dispose(bool i_disposeManaged)
        {
            // With false, this does nothing: only managed resources are handled and none are
            // unmanaged here.
            if (i_disposeManaged)
            {
                // The flag makes a second Dispose call a no-op.
                if (this.m_disposed == false)
                {
                    // Mutexクラスはマネージ領域破棄可能なIDisposableを実装
                    if (this.m_settingMutex != null)
                    {
                        // Closes this instance's handle to the named mutex. Once it is null, any
                        // command that still calls the mutex methods throws a
                        // NullReferenceException.
                        this.m_settingMutex.Dispose();
                        this.m_settingMutex = null;
                    }

                    // Set only on the managed path, and only after the handle has been closed.
                    this.m_disposed = true;
                }
            }
        }
        #endregion
    }
}
