/*
 * Supplies the variable-edit screen with WPF ICommand objects for the database dialog, record
 * navigation, the bulk field-check dialog and closing the variable tab. Each command is built on
 * first access from a private execute method and a can-execute predicate. The constructor requires
 * the common status view model. The variable status view model and three UI callbacks arrive later
 * through Initialize, which then asks WPF to re-query command states; until then the variable view
 * model is null and every predicate that reads it returns false. Record positions are zero-based
 * values of SelectedRecordNumber, valid from 0 to MaxRecordNumber - 1, and the navigation commands
 * compute a target index and hand it to UpdateDBFieldCollection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Selnevel.elroVo.CommonUI.Controls;
using Selnevel.elroVo.Editor.Integrate.Editor.Common;
using Selnevel.elroVo.Editor.Integrate.Editor.ViewModel;
using Selnevel.elroVo.Editor.Variable.VariableLib.Field;
using Selnevel.elroVo.Editor.Variable.VariableEditor.View;
using Selnevel.elroVo.Editor.Variable.VariableEditor.Common;
using Selnevel.elroVo.Editor.Variable.VariableEditor.ViewModel;

namespace Selnevel.elroVo.Editor.Variable.VariableEditor.Command
{
	/// <summary>
	/// 内彩作成画面のコマンドを管理する
	/// </summary>
	public class CDtCommandManager : IDisposable
	{
        /// <summary>
        /// 共通ステータスViewModel
        /// </summary>
        private CDtCommonStatusViewModel m_commonStatusViewModel;

        /// <summary>
        /// Editor共通UIユーティリティ
        /// </summary>
        private CDtUIUtility m_integrateUIUtility;

        /// <summary>
        /// 可変内彩ステータスViewModel
        /// </summary>
        private CDtVariableStatusViewModel m_variableStatusViewModel;

        #region フィールド定義

        /// <summary>
        /// 選択フィールドを中央にもってくるアクション
        /// </summary>
        private Action<CDtField> _SelectFieldAction = null;

        /// <summary>
        /// 選択フィールドの枠を再描画するアクション
        /// </summary>
        private Action _UpdateUIFieldAdornerAction = null;
        
        /// <summary>
        /// 編集中の内容を確定するアクション
        /// </summary>
        private Action _FixEditingAction = null;

        /// <summary>
        /// 一括チェックダイアログ
        /// </summary>
        private CDtCheckFieldDialog m_CheckFieldDialog = null;

        #endregion

        /// <summary>
        /// DB設定のクリック時に呼ばれるコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _dbSettingCommand = null;

        /// <summary>
        /// DB設定のクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand DBSettingCommand
        {
            get
            {
                // The command is created on first read and then cached. Its lambdas capture this
                // rather than field values, so a variable view model supplied later by Initialize
                // is still seen even if the command was built before that call.
                if (this._dbSettingCommand == null)
                {
                    // m_commonStatusViewModel is passed once, at creation; the constructor has
                    // already rejected null for it, so the relay command always receives a real
                    // instance.
                    this._dbSettingCommand = new CDtEditPageRelayCommand(param => this.dBSettingExecute(), param => this.canDBSettingExecute(), m_commonStatusViewModel);
                }

                return this._dbSettingCommand;
            }
        }

        /// <summary>
        /// DB設定のイベントハンドラ
        /// </summary>
        private void dBSettingExecute()
        {
            CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

            // The dialog is built before the try so the finally block always has an instance to
            // dispose. This line dereferences m_variableStatusViewModel, which the predicate only
            // allows while it is set.
            CDtDBSettingDialog dialog = new CDtDBSettingDialog(m_variableStatusViewModel, m_variableStatusViewModel.DBSettingDialogViewModel);
            try
            {
                // ウィンドウを中心に表示する
                Window parentWindow = CDtUIUtility.GetCurrentThreadWindow();
                // The dialog is positioned relative to the current thread's window before
                // ShowDialog, because a window's startup location only takes effect when it is
                // first shown.
                CDtCommonUIControlsUtility.SetWindowStartupLocation(dialog, parentWindow);

                // ダイアログを表示する
                dialog.ShowDialog();
            }
            finally
            {
                // ShowDialog blocks until the dialog closes, so disposal happens once the user is
                // done; it also happens if showing throws.
                dialog.Dispose();

                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// DB設定のCanExcuteイベント
        /// </summary>
        /// <returns>イベント発生可能ならtrue</returns>
        private bool canDBSettingExecute()
        {
            bool returnValue = false;

            // Without a common view model the command stays disabled. Otherwise it needs the
            // "Variable" edit mode and a variable view model; for example, Variable mode before
            // Initialize has been called gives false.
            if (m_commonStatusViewModel != null)
            {
                // 内彩モードのとき、かつDB情報を保持しているViewModelがnullでないときは実行可能
                returnValue = m_commonStatusViewModel.IsCurrentEditMode("Variable");
                if (returnValue && m_variableStatusViewModel == null)
                {
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// DB閉じるのクリック時に呼ばれるコマンド
        /// </summary>
        private CDtIntegrateRelayCommand _dbCloseCommand = null;

        /// <summary>
        /// DB閉じるのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand DBCloseCommand
        {
            get
            {
                if (this._dbCloseCommand == null)
                {
                    this._dbCloseCommand = new CDtEditPageRelayCommand(param => this.dBCloseExecute(), param => this.canDBCloseExecute(), m_commonStatusViewModel);
                }

                return this._dbCloseCommand;
            }
        }


        /// <summary>
        /// DB閉じる
        /// </summary>
        private void dBCloseExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // DBのクローズ
                m_variableStatusViewModel.DBSettingDialogViewModel.DBClose();
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// DB閉じる
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canDBCloseExecute()
        {
            bool returnValue = false;

            // The branches are tested in order and the first match decides, so the null checks
            // come before any member access. True needs every earlier test to pass and IsOpened to
            // be true; for example, a loaded VariableLib in Variable mode with IsOpened false
            // still gives false.
            if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.VariableLib == null)
            {
                returnValue = false;
            }
            else if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.IsOpened == true)
            {
                returnValue = true;
            }
            return returnValue;
        }

        #region Open Database Folder コマンド

        /// <summary>
        /// Cached on first read of OpenDBFolderCommand, like the other command fields.
        /// </summary>
        CDtIntegrateRelayCommand _openDBFolderCommand;

        /// <summary>
        /// Open Database Folderのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand OpenDBFolderCommand
        {
            get
            {
                if (this._openDBFolderCommand == null)
                {
                    this._openDBFolderCommand = new CDtEditPageRelayCommand(param => this.openDBFolderExecute(), param => this.canOpenDBFolderExecute(), m_commonStatusViewModel);
                }

                return this._openDBFolderCommand;
            }
        }


        /// <summary>
        /// Open Database Folder
        /// </summary>
        private void openDBFolderExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Explorer's /select switch opens the containing folder with the file highlighted.
                // The path is wrapped in quotes so that spaces in it keep it one argument; the
                // predicate has already required that the file exists.
                Process.Start("EXPLORER.EXE", "/select,\"" + m_variableStatusViewModel.DBSettingDialogViewModel.DBFileName + "\"");
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Open Database Folder
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canOpenDBFolderExecute()
        {
            bool returnValue = false;
            // Every part of the file test must hold before the edit mode is consulted. File.Exists
            // queries the file system on each re-query, so a file removed while the editor runs
            // disables the command at the next query.
            if (m_variableStatusViewModel != null && m_variableStatusViewModel.DBSettingDialogViewModel != null && !String.IsNullOrEmpty(m_variableStatusViewModel.DBSettingDialogViewModel.DBFileName) && File.Exists(m_variableStatusViewModel.DBSettingDialogViewModel.DBFileName))
            {
                if (m_commonStatusViewModel != null)
                {
                    returnValue = m_commonStatusViewModel.IsCurrentEditMode("Variable");
                }
            }
            else
            {
                return false;
            }
            return returnValue;
        }
        #endregion

        #region Go First Record コマンド

        CDtIntegrateRelayCommand _goFirstRecordCommand;

        /// <summary>
        /// Go First Recordのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand GoFirstRecordCommand
        {
            get
            {
                if (this._goFirstRecordCommand == null)
                {
                    this._goFirstRecordCommand = new CDtEditPageRelayCommand(
                        param => this.goFirstRecordExecute(), param => this.canGoFirstRecordExecute(), m_commonStatusViewModel);
                }

                return this._goFirstRecordCommand;
            }
        }

        /// <summary>
        /// Go First Record
        /// </summary>
        private void goFirstRecordExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // Index 0 is the first record.
                m_variableStatusViewModel.DBSettingDialogViewModel.UpdateDBFieldCollection(0);
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Go First Record
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canGoFirstRecordExecute()
        {
            bool returnValue = false;
            // The common view model is read first without a null check, relying on the
            // constructor's guarantee.
            if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.DBFieldCollection != null && m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber > 0)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }
        #endregion

        #region Go Prev Record コマンド
        CDtIntegrateRelayCommand _goPrevRecordCommand;

        /// <summary>
        /// Go Prev Recordのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand GoPrevRecordCommand
        {
            get
            {
                if (this._goPrevRecordCommand == null)
                {
                    this._goPrevRecordCommand = new CDtEditPageRelayCommand(
                        param => this.goPrevRecordExecute(), param => this.canGoPrevRecordExecute(), m_commonStatusViewModel);
                }

                return this._goPrevRecordCommand;
            }
        }

        /// <summary>
        /// Go Prev Record
        /// </summary>
        private void goPrevRecordExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The predicate requires SelectedRecordNumber > 0, so the target is never
                // negative: index 3 moves to 2, and index 1 moves to 0.
                int rNumber = m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber - 1;
                m_variableStatusViewModel.DBSettingDialogViewModel.UpdateDBFieldCollection(rNumber);
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Go Prev Record
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canGoPrevRecordExecute()
        {
            bool returnValue = false;
            // Same rule as Go First Record: it is usable whenever the selection is not on index 0.
            if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.DBFieldCollection != null && m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber > 0)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }
        #endregion

        #region Go Next Record コマンド
        private CDtIntegrateRelayCommand _goNextRecordCommand;

        /// <summary>
        /// Go Next Recordのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand GoNextRecordCommand
        {
            get
            {
                if (this._goNextRecordCommand == null)
                {
                    this._goNextRecordCommand = new CDtEditPageRelayCommand(
                        param => this.goNextRecordExecute(), param => this.canGoNextRecordExecute(), m_commonStatusViewModel);
                }

                return this._goNextRecordCommand;
            }
        }
        /// <summary>
        /// Go Next Record
        /// </summary>
        private void goNextRecordExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The predicate requires SelectedRecordNumber < MaxRecordNumber - 1, so the target
                // stays in range. With MaxRecordNumber 5, index 3 moves to 4; after that, 4 < 4
                // fails and the command disables.
                int rNumber = m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber + 1;
                m_variableStatusViewModel.DBSettingDialogViewModel.UpdateDBFieldCollection(rNumber);
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Go Next Record
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canGoNextRecordExecute()
        {
            bool returnValue = false;

            // The tests run in order so the null checks guard the later member reads.
            // MaxRecordNumber acts as a count, which makes the last valid index MaxRecordNumber -
            // 1.
            if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.DBFieldCollection == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber < m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber - 1)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;

        }
        #endregion

        #region Go Last Record コマンド
        private CDtIntegrateRelayCommand _goLastRecordCommand;

        /// <summary>
        /// Go Last Recordのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand GoLastRecordCommand
        {
            get
            {
                if (this._goLastRecordCommand == null)
                {
                    this._goLastRecordCommand = new CDtEditPageRelayCommand(
                        param => this.goLastRecordExecute(), param => this.canGoLastRecordExecute(), m_commonStatusViewModel);
                }

                return this._goLastRecordCommand;
            }
        }

        /// <summary>
        /// Go Last Record
        /// </summary>
        private void goLastRecordExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The last index is one below the count, so MaxRecordNumber 5 targets index 4.
                // With MaxRecordNumber 0 the predicate already fails for any non-negative
                // selection, because the test becomes 0 < -1.
                int rNumber = m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber - 1;
                m_variableStatusViewModel.DBSettingDialogViewModel.UpdateDBFieldCollection(rNumber);
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Go Last Record
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canGoLastRecordExecute()
        {
            bool returnValue = false;

            // Uses the same condition as Go Next Record, so the command is disabled once the last
            // record is already selected.
            if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.DBFieldCollection == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber < m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber - 1)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }
        #endregion

        #region Select Record コマンド
        private CDtIntegrateRelayCommand _selectRecordCommand;
        /// <summary>
        /// DB選択のクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand SelectRecordCommand
        {
            get
            {
                if (this._selectRecordCommand == null)
                {
                    this._selectRecordCommand = new CDtEditPageRelayCommand(
                        param => this.selectRecordExecute(param), param => this.canSelectRecordExecute(param), m_commonStatusViewModel);
                }
                return this._selectRecordCommand;
            }
        }

        /// <summary>
        /// DB選択
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        private void selectRecordExecute(object parameter)
        {
            try
            {
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "parameter={0}", parameter);

                int rNumber;
                // The parameter is expected as text holding a one-based record number. A null,
                // non-string or non-numeric parameter fails TryParse and falls to the else branch.
                if (int.TryParse(parameter as string, out rNumber))
                {
                    // パラメータに値がある場合
                    if (rNumber > m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber)
                    {
                        // 最大レコード数が上限を、超えてる場合は最大値をセット
                        m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber = m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber - 1;
                        return;
                    }
                    if (rNumber <= 0)
                    {
                        // 最小値以下の場合は最小値をセット
                        m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber = 0;
                        return;
                    }
                    // The one-based input is converted to a zero-based index and assigned only
                    // when it differs. For example, input 3 sets index 2 unless index 2 is already
                    // selected, in which case nothing is assigned.
                    if (m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber != rNumber - 1)
                    {
                        m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber = rNumber - 1;
                        return;
                    }
                }
                else
                {
                    // パラメータに値がない場合
                    m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber = m_variableStatusViewModel.DBSettingDialogViewModel.SelectedRecordNumber;
                }
            }
            finally
            {
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// CanExcuteイベント
        /// </summary>
        /// <param name="parameter">パラメーター</param>
        /// <returns>呼べるならtrue</returns>
        private bool canSelectRecordExecute(object parameter)
        {
            // This predicate starts true, unlike the others, so only the listed cases disable it.
            // The parameter is not inspected here; bad input is left to the clamping in
            // selectRecordExecute.
            bool returnValue = true;

            if (!m_commonStatusViewModel.IsCurrentEditMode("Variable"))
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel == null || m_variableStatusViewModel.DBSettingDialogViewModel == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.VariableLib == null)
            {
                returnValue = false;
            }
            else if (m_variableStatusViewModel.DBSettingDialogViewModel.MaxRecordNumber <= 0)
            {
                // A count of zero or less leaves no record to pick.
                returnValue = false;
            }

            return returnValue;
        }
        #endregion

        #region Show Data Check Dialog コマンド
        CDtIntegrateRelayCommand _showDataCheckDialogCommand = null;
        /// <summary>
        /// 変数データ一括チェックボタンのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand ShowDataCheckDialogCommand
        {
            get
            {
                if (this._showDataCheckDialogCommand == null)
                {
                    this._showDataCheckDialogCommand = new CDtEditPageRelayCommand(
                        param => this.showDataCheckDialogCommandExecute(), param => this.canShowDataCheckDialogCommandExecute(), m_commonStatusViewModel);
                }

                return this._showDataCheckDialogCommand;
            }
        }

        /// <summary>
        /// Checks the data.
        /// </summary>
        private void showDataCheckDialogCommandExecute()
        {
            try
            {
                // 開始ログ
                CDtVariableEditorDefines.Logger.LogFunctionStart(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);

                // The current thread's window becomes both the dialog's owner and a constructor
                // argument.
                Window currentWindow = CDtUIUtility.GetCurrentThreadWindow();

                // Any dialog kept from an earlier show is disposed before a new one replaces it,
                // so the field holds at most one instance.
                if (m_CheckFieldDialog != null)
                {
                    m_CheckFieldDialog.Dispose();
                    m_CheckFieldDialog = null;
                }

                // Passes the callbacks stored by Initialize exactly as they were given, which
                // includes null.
                m_CheckFieldDialog = new CDtCheckFieldDialog(m_variableStatusViewModel, _SelectFieldAction, _UpdateUIFieldAdornerAction, currentWindow);
                
                // Owner is set before Show because CenterOwner positions the window relative to
                // its owner.
                m_CheckFieldDialog.Owner = currentWindow;
                m_CheckFieldDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                // Show returns at once because the dialog is modeless. Setting
                // IsShowingFieldCheckDialog afterwards disables this command and the close-tab
                // command until the flag is cleared.
                m_CheckFieldDialog.Show();
                m_variableStatusViewModel.IsShowingFieldCheckDialog = true;
            }
            finally
            {
                // 終了ログ
                CDtVariableEditorDefines.Logger.LogFunctionEnd(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, null);
            }
        }

        /// <summary>
        /// Checks the data.
        /// </summary>
        /// <returns>trueなら表示可能、falseなら表示不可能</returns>
        private bool canShowDataCheckDialogCommandExecute()
        {
            // チェックダイアログ表示中は押せない
            return m_variableStatusViewModel != null && !m_variableStatusViewModel.IsShowingFieldCheckDialog;
        }

        #endregion

        #region Close Variable Mode Tab コマンド
        CDtIntegrateRelayCommand _closeVariableModeTabCommand = null;
        /// <summary>
        /// 可変編集タブ画面を閉じるボタンのクリック時に呼ばれるコマンド
        /// </summary>
        /// <returns>コマンド</returns>
        public ICommand CloseVariableModeTabCommand
        {
            get
            {
                if (this._closeVariableModeTabCommand == null)
                {
                    // Unlike the other commands here, this one is built as a
                    // CDtIntegrateRelayCommand rather than a CDtEditPageRelayCommand.
                    this._closeVariableModeTabCommand = new CDtIntegrateRelayCommand(param => this.closeVariableModeTabExecute(), param => this.canCloseVariableModeTabExecute(), m_commonStatusViewModel);
                }

                return this._closeVariableModeTabCommand;
            }
        }

        /// <summary>
        /// 可変編集タブ画面を閉じるボタンのイベントハンドラ
        /// </summary>
        private void closeVariableModeTabExecute()
        {
            // タブが閉じられてもスナップで編集中の内容を残すための対応
            if (this._FixEditingAction != null)
            {
                // Invoked before ReturnMode, so the pending edit is committed while the variable
                // mode is still the current one.
                this._FixEditingAction();
            }

            // モードを戻す処理
            m_integrateUIUtility.ReturnMode();
        }

        /// <summary>
        /// 可変編集タブ画面を閉じるボタンのイベントハンドラ：canExecuteイベント
        /// </summary>
        /// <returns>実行可能ならtrue</returns>
        private bool canCloseVariableModeTabExecute()
        {
            // Starts true, and the edit-mode test applies only when both the common view model and
            // the UI utility are set. An open check dialog then overrides a true result; for
            // example, Variable mode with the dialog showing gives false.
            bool returnValue = true;

            if (m_commonStatusViewModel != null && m_integrateUIUtility != null)
            {
                returnValue = m_commonStatusViewModel.IsCurrentEditMode("Variable");
            }

            // フィールド一括チェック実行中は、画面を閉じれない
            if (returnValue && m_variableStatusViewModel != null)
            {
                returnValue = !m_variableStatusViewModel.IsShowingFieldCheckDialog;
            }
            return returnValue;
        }
        #endregion


        #region 終了作業
        /// <summary>
        /// コンストラクタ
        /// </summary>
        private CDtCommandManager()
        {
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="i_commonStatusViewModel">共通ステータスViewModel</param>
        /// <param name="i_integrateUIUtility">Editor共通UIユーティリティ</param>
        internal CDtCommandManager(CDtCommonStatusViewModel i_commonStatusViewModel, CDtUIUtility i_integrateUIUtility)
            : base()
        {
            // Only the common view model is validated. The UI utility is stored as given, and the
            // variable view model is not known until Initialize.
            if (i_commonStatusViewModel == null)
            {
                throw new ArgumentNullException("i_commonStatusViewModel", "i_commonStatusViewModelがnullです。");
            }

            this.m_commonStatusViewModel = i_commonStatusViewModel;
            this.m_integrateUIUtility = i_integrateUIUtility;

            m_CheckFieldDialog = null;

        }

        /// <summary>
        /// Release unmanaged resources
        /// </summary>
        public void Dispose()
        {
            // Follows the standard dispose pattern: the dialog is released through Dispose(true),
            // and SuppressFinalize tells the GC no finalization is needed for this object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release unmanaged resources
        /// </summary>
        ///
        /// <param name="disposing">true when called from Dispose()</param>
        ///
        /// <remarks>
        /// Do not call this method again in a destructor.
        /// </remarks>
        private void Dispose(bool disposing)
        {
            // Only the disposing path releases anything, since the dialog is a managed object that
            // must not be touched from a finalizer.
            if (disposing)
            {
                if (m_CheckFieldDialog != null)
                {
                    // The window is closed before it is disposed. The field is then cleared, so a
                    // second Dispose call finds nothing to release.
                    m_CheckFieldDialog.Close();
                    m_CheckFieldDialog.Dispose();
                    m_CheckFieldDialog = null;
                }
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="i_variableStatusViewModel">可変内彩ステータスViewModel</param>
        /// <param name="selectFieldAction">選択フィールドを中央にもってくるアクション</param>
        /// <param name="updateUIFieldAdornerAction">選択フィールドの枠を再描画するアクション</param>
        /// <param name="fixEditingAction">編集中の内容を確定するアクション</param>
        public void Initialize(CDtVariableStatusViewModel i_variableStatusViewModel, Action<CDtField> selectFieldAction, Action updateUIFieldAdornerAction, Action fixEditingAction)
        {
            // Initialize can be called again to replace the view model and callbacks. Commands
            // already created pick up the new values because their lambdas read these fields when
            // they run.
            this.m_variableStatusViewModel = i_variableStatusViewModel;
            _SelectFieldAction = selectFieldAction;
            _UpdateUIFieldAdornerAction = updateUIFieldAdornerAction;
            _FixEditingAction = fixEditingAction;
            // Asks WPF's CommandManager to raise RequerySuggested so command sources listening to
            // it re-evaluate CanExecute now that the view model is set, rather than waiting for
            // the next input event.
            CommandManager.InvalidateRequerySuggested();

        }

        #endregion

        /// <summary>
        /// 文字列表現を返す
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
