/*
 * Offers two WPF commands for chapter print settings, each backed by a relay command that is built
 * on first read from an execute method, a can-execute predicate and the common status object. The
 * change command opens a modal chapter settings dialog, and the clear command runs a clear
 * operation against the document model through the print settings change executor and then asks
 * the binder status to refresh command states. Both predicates require the binder edit mode, an
 * initialized work pane and no protection mode. The change command also needs a visible document
 * tree with a chapter selected, and the clear command needs at least one chapter in the cache.
 * Errors from the execute methods are logged, and then either rethrown or shown as a message box
 * with an error code.
 */
using System;
using System.Windows.Input;

using Selnevel.iW.Common.Exception;
using Selnevel.elroVo.DocumentModel.Common.Exceptions;
using Selnevel.elroVo.Editor.Binder.Editor.AgentClient.PrintSettingsChange;
using Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Utility;
using Selnevel.elroVo.Editor.Binder.Editor.View.Dialog;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.Exceptions;

namespace Selnevel.elroVo.Editor.Binder.Editor.ViewModel.Component.Element
{
    /// <summary>
    /// クラス名:  章印刷設定エレメント
    /// 機能概要:  
    /// 備考    :  章印刷設定エレメント
    ///            このクラスで保持するメンバ（public修飾子を含む）はすべて仮想モデルですので、
    ///            以下の事は絶対にしないでください。
    ///            ■メンバ名（公開プロパティ名）を変更する事。
    ///            ■取り出し型の公開プロパティでは出し入れする型を変更する事。
    ///            ■メンバの値を公開する必要性があり、Setterがpublicになっているメンバを
    ///            　　別の参照型メンバに置き換える事。
    /// </summary>
    public class CDtChapterPrintSettingsElement
    {
        /// <summary>
        /// ログクラス名
        /// </summary>
        private const string LOG_CLASS_NAME = "CDtChapterPrintSettingsElement";

        /// <summary>
        /// バインダ編集ステータス
        /// </summary>
        private CDtBinderStatusViewModel m_binderStatusViewModel;

        /// <summary>
        /// 全章印刷設定変更コマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_changeChapterPrintSettingsCommand;
        /// <summary>
        /// 全章印刷設定初期化コマンド
        /// </summary>
        private CDtIntegrateRelayCommand m_clearChapterPrintSettingsCommand;
        /// <summary>
        /// 全章印刷設定変更コマンドを取得する。
        /// </summary>
        public ICommand ChangeChapterPrintSettingsCommand
        {
            get
            {
                // The command is created once, on the first read, and the same instance is
                // returned after that; m_binderStatusViewModel must be non-null at that point
                // because its CommonStatusViewModel is read here.
                if (null == m_changeChapterPrintSettingsCommand)
                {
                    m_changeChapterPrintSettingsCommand =
                        new CDtIntegrateRelayCommand(changeChapterPrintSettingsExecute, changeChapterPrintSettingsCanExecute, m_binderStatusViewModel.CommonStatusViewModel);
                }
                return (m_changeChapterPrintSettingsCommand);
            }
        }
        /// <summary>
        /// 全章印刷設定初期化コマンドを取得する。
        /// </summary>
        public ICommand ClearChapterPrintSettingsCommand
        {
            get
            {
                if (null == m_clearChapterPrintSettingsCommand)
                {
                    m_clearChapterPrintSettingsCommand =
                        new CDtIntegrateRelayCommand(clearChapterPrintSettingsExecute, clearChapterPrintSettingsCanExecute, m_binderStatusViewModel.CommonStatusViewModel);
                }
                return (m_clearChapterPrintSettingsCommand);
            }
        }
        // 取り出し型Getとしている同クラス内のプロパティはここより前に記述すること!!
        #region Private Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtChapterPrintSettingsElement()
        {
        }
        #endregion Private Constructor
        // 取り出し型Getとしている同クラス内のプロパティはここより前に記述すること!!
        #region Constructor
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_binderStatusViewModel">バインダ編集ステータス</param>
        public CDtChapterPrintSettingsElement(CDtBinderStatusViewModel i_binderStatusViewModel)
        {
            // The status object is stored as given; the commands and predicates read it later
            // rather than at construction.
            m_binderStatusViewModel = i_binderStatusViewModel;
        }
        #endregion
        #region Public Method
        /// <summary>
        /// 文字列として自身のインスタンスを出力する
        /// </summary>
        /// <returns>String型でインスタンスの文字列を返す。</returns>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // There is no base class other than object, so the output is "Base: " followed by the
            // default object text, which is the type's full name.
            builder.Append("Base: ").Append(base.ToString());
            return builder.ToString();
        }
        #endregion Public Method
        #region ICommand Private Method
        /// <summary>
        /// 全章印刷設定変更コマンドの処理
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void changeChapterPrintSettingsExecute(object parameter)
        {
            try
            {
                CDtDefines.Logger.LogLocalFunctionStart("CDtChapterPrintSettingsElement.changeChapterPrintSettingsExecute", "Argument1 = {0}",parameter);

                // A new dialog is built on each execution, bound to the same binder status object.
                CDtChapterSettingsDialog dialog = new CDtChapterSettingsDialog(m_binderStatusViewModel);
                // モーダルダイアログはオーナーをセットする
                dialog.Owner = CDtUIUtility.GetCurrentThreadWindow();
                // ShowDialog blocks until the dialog closes, so the log line below records the
                // result the user chose.
                dialog.ShowDialog();
                CDtDefines.Logger.LogCommand(false,dialog.GetType().FullName, "Result[{0}]", dialog.DialogResult);
            }
            catch (OutOfMemoryException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Out-of-memory errors are logged and rethrown instead of being turned into a
                // message box.
                throw;
            }
            catch (CIwException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Errors of this framework type are shown with the module ID and return code
                // carried by the exception.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode(e._ModuleId, e._ReturnCode));
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Any other error is shown with the "BND" module and the numeric value of
                // PrintSettingsError, converted with the invariant culture so the text does not
                // depend on locale.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", Convert.ToInt32(CDtDefines.DtErrorCode.PrintSettingsError, System.Globalization.CultureInfo.InvariantCulture)));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtChapterPrintSettingsElement.changeChapterPrintSettingsExecute");
            }
        }
        /// <summary>
        /// 全章印刷設定変更コマンドが実行可能かどうかを判断する
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>true:実行可能  false:実行不可能</returns>
        private bool changeChapterPrintSettingsCanExecute(object parameter)
        {
            // Starts false, so an exception thrown during any check leaves the command disabled.
            bool canExecute = false;

            try
            {
                // All five conditions must hold, in this order, because && stops at the first
                // false. For example, in protection mode the tree visibility and the selected item
                // type are never read.
                if(m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder") &&
                   (m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)) &&
                   (false == m_binderStatusViewModel.ProtectionMode) &&
                   (true == m_binderStatusViewModel.IsDocumentTreeVisible()) &&
                   (DtItemType.Chapter == m_binderStatusViewModel.GetDocumentTreeSelectedItemType()))
                {
                    canExecute = true;
                }
            }
            catch (Exception e)
            {
                // A failure while checking is logged and disables the command rather than reaching
                // the command framework.
                CDtDefines.Logger.LogErrorException(e);
                canExecute = false;
            }

            return (canExecute);
        }

        /// <summary>
        /// 全章印刷設定初期化コマンドの処理
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        private void clearChapterPrintSettingsExecute(object parameter)
        {
            try
            {
                // The clear operation works through the document model and the save manager, and
                // then refreshes command states so that the predicates are checked again with the
                // cleared settings.
                CDtDefines.Logger.LogLocalFunctionStart("CDtChapterPrintSettingsElement.clearChapterPrintSettingsExecute", "Argument1 = {0}", parameter);

                // 全章印刷設定変更クラスにより全章印刷設定を初期化しドキュメントモデルに反映
                AgentClient.PrintSettingsChange.CDtPrintSettingsChange.CDtExecutor.Execute(
                    new CDtChapterPrintSettingsChange(m_binderStatusViewModel.GetFacadeAccessAgent(),
                                                  CDtChapterPrintSettingsChange.DtOperationType.Clear),
                                                  m_binderStatusViewModel.SaveManager);

                // 初期化したのでビュー状態を更新する
                m_binderStatusViewModel.TriggerNotifyChangeCommand();
            }
            catch (OutOfMemoryException e)
            {
                // Out-of-memory, restore-impossible and status-inconsistent errors are logged and
                // passed up to the caller; each other error ends in the message box below.
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtRestoreImpossibleException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (CDtStatusInconsistentException e)
            {
                CDtDefines.Logger.LogErrorException(e);
                throw;
            }
            catch (Exception e)
            {
                CDtDefines.Logger.LogErrorException(e);
                // Other failures are shown under "BND" with error code 0.
                CDtMessageBox.ShowMessageBox(CDtUIUtility.GetCurrentThreadWindow(), "MG_BND_0076", CDtMessageBox.FormatErrorCode("BND", 0));
            }
            finally
            {
                CDtDefines.Logger.LogLocalFunctionEnd("CDtChapterPrintSettingsElement.clearChapterPrintSettingsExecute");
            }
        }
        /// <summary>
        /// 全章印刷設定初期化コマンドが実行可能かどうかを判断する
        /// </summary>
        /// <param name="parameter">パラメータ</param>
        /// <returns>true:実行可能  false:実行不可能</returns>
        private bool clearChapterPrintSettingsCanExecute(object parameter)
        {
            bool canExecute = false;

            try
            {
                // Only the first three conditions of the change command apply here, so clearing
                // does not depend on what is selected in the tree.
                if (m_binderStatusViewModel.CommonStatusViewModel.IsCurrentEditMode("Binder") &&
                   (m_binderStatusViewModel.InitializeStatus.HasFlag(DtBinderPluginInitializeStatus.CanInitializeWorkPane)) &&
                   (false == m_binderStatusViewModel.ProtectionMode))
                {
                    CDtBinderCacheDataManager cacheData = m_binderStatusViewModel.GetCacheDataManager();
                    if (null != cacheData)
                    {
                        // A null cache manager or a chapter count of 0 leaves canExecute false;
                        // for example, with 3 chapters the test 0 < 3 enables the command.
                        if (0 < cacheData.GetChapterCount())
                        {
                            canExecute = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // A failure while checking is logged and the command stays disabled.
                CDtDefines.Logger.LogErrorException(e);
                canExecute = false;
            }

            return (canExecute);
        }
        #endregion ICommand Private Method
    }
}
