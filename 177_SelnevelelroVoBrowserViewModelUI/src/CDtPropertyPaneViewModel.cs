/*
 * Drives the property pane's edit, undo and lost-focus commands by forwarding them to the owner's
 * CommandPublisher under property-pane command ids. The edit command toggles: while not editing it
 * starts an edit, and while editing it waits briefly for focus to clear, pushes the edited values
 * with UpdateData and runs the property update. A Status.PropertyChanged handler reacts to
 * CurrentPane changes, either finishing an edit or restarting the property delay timer.
 * PreProcessFileSelect and PostProcessFileSelect are meant to bracket a file selection. The first
 * commits and validates pending edits and can veto the selection, and the second clears the flags
 * the first left set.
 */
namespace Selnevel.elroVo.Browser.ViewModel.UI {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

    /// --------------------------------------------------------------------
    /// <summary>
    /// 右ペインに表示する「プロパティ」エリアのビューモデル
    /// </summary>
    /// --------------------------------------------------------------------
    public class CDtPropertyPaneViewModel : CDtUIViewModelBase, IDisposable {
        /// <summary>
        /// Backing field for EditButtonVisibility. Its starting value is the default Visibility,
        /// because the constructor does not set it.
        /// </summary>
        private Visibility m_editButtonVisibility;

        /// --------------------------------------------------------------------
        /// <summary>
        /// プロパティ編集・アンドゥボタンの状態
        /// </summary>
        /// --------------------------------------------------------------------
        public Visibility EditButtonVisibility {
            get
            {
                return this.m_editButtonVisibility;
            }
            set
            {
                this.m_editButtonVisibility = value;
                // Change notification is raised on every assignment, even when the new value
                // equals the old one.
                this.NotifyPropertyChanged("EditButtonVisibility");
            }
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// プロパティ入力フレアルフラグ
        /// </summary>
        /// --------------------------------------------------------------------
        public bool IsUserChanged { get; set; }

        /// --------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        ///
        /// <param name="i_ownerViewModel">イベントの仲介役</param>
        /// --------------------------------------------------------------------
        public CDtPropertyPaneViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel) {
            // This subscription keeps the view model reachable from Status until Dispose(true)
            // removes it.
            this.Status.PropertyChanged += this.commonStatusPropertyChangedEventHandler;
        }

        #region 編集コマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// 編集コマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand PropertyEditCommand {
            get {
                if (null == this.m_propertyEditCommand) {
                    // Unlike the preview pane's commands, this one has a can-execute check, so
                    // binding controls are enabled through canPropertyEdit.
                    this.m_propertyEditCommand = new CDtRelayCommand(this.propertyEdit, this.canPropertyEdit);
                }

                return this.m_propertyEditCommand;
            }
        }
        private ICommand m_propertyEditCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// 編集
        /// </summary>
        ///
        /// <param name="param">パラメータ</param>
        /// --------------------------------------------------------------------
        private void propertyEdit(object param) {
            // The owner's show/hide command runs only when the pane is not already Visible, so
            // that it brings the pane into view before editing.
            if (!Visibility.Visible.Equals(this.OwnerViewModel.PropertyPaneVisibility)) {
                this.OwnerViewModel.PropertyPaneShowHideCommand.Execute(null);
            }

            // IsEditProperty decides what the same command does. False starts an edit through
            // CmdPropertyPaneEdit, and true commits the edit in progress.
            if (!this.Status.IsEditProperty) {
                this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPropertyPaneEdit, param);
            } else {
                // Sets IsFocused, then polls it while pumping pending UI events with DoEvents. The
                // loop ends when IsFocused turns false or after five passes, which is at most
                // about 250 ms of sleep. After that the commit goes ahead either way.
                this.IsFocused = true;
                int loopCnt = 0;
                while (this.IsFocused) {
                    if (5 <= loopCnt) {
                        break;
                    }

                    Thread.Sleep(50);
                    CDtBrowserUtility.DoEvents();
                    loopCnt++;
                }

                // Edited values are pushed into the status before the update runs, so the update
                // sees the current input.
                UpdateData(this.Status);
                this.OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(false);
            }
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// 編集コマンドの可否
        /// </summary>
        ///
        /// <param name='param'>パラメータ</param>
        /// <returns>実行できる場合は true</returns>
        /// --------------------------------------------------------------------
        private bool canPropertyEdit(object param) {
            // While not editing, missing pane data does not block the command. Only pane data that
            // exists with CanEdit false returns false, and otherwise the publisher's CanExecute
            // for CmdPropertyPaneEdit decides.
            if (!this.Status.IsEditProperty) {
                if ((null != this.Status.PropertyPaneData) && (!this.Status.PropertyPaneData.CanEdit)) {
                    return false;
                }

                return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CmdPropertyPaneEdit, param);

            } else {
                // While editing, the button commits, so its availability is the publisher's answer
                // for CmdPropertyPaneUpdate. The args wrap the current EditId with false in a
                // one-element object array.
                var updateArgs = new CDtPropertyUpdateArgs(this.Status.PropertyPaneData.EditId, false);
                return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CmdPropertyPaneUpdate, new object[] { updateArgs });
            }
        }
        #endregion 編集コマンド

        #region アンドゥコマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// アンドゥコマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand PropertyUndoCommand {
            get {
                if (null == this.m_propertyUndoCommand) {
                    this.m_propertyUndoCommand = new CDtRelayCommand(this.propertyUndo, this.canPropertyUndo);
                }

                return this.m_propertyUndoCommand;
            }
        }
        private ICommand m_propertyUndoCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// アンドゥ
        /// </summary>
        ///
        /// <param name="param">パラメータ</param>
        /// --------------------------------------------------------------------
        private void propertyUndo(object param) {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPropertyPaneUndo, param);
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// アンドゥコマンドの可否
        /// </summary>
        ///
        /// <param name="param">パラメータ</param>
        /// <returns>実行できる場合は true</returns>
        /// --------------------------------------------------------------------
        private bool canPropertyUndo(object param) {
            // Undo availability comes entirely from the publisher. This class keeps no undo state
            // of its own.
            return this.OwnerViewModel.CommandPublisher.CanExecute(DtCommandId.CmdPropertyPaneUndo, param);
        }
        #endregion アンドゥコマンド

        #region LostFocusコマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// LostFocusコマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand PropertyLostFocusCommand {
            get {
                if (null == this.m_propertyLostFocusCommand) {
                    this.m_propertyLostFocusCommand = new CDtRelayCommand(this.propertyLostFocus);
                }

                return this.m_propertyLostFocusCommand;
            }
        }
        private ICommand m_propertyLostFocusCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// LostFocus
        /// </summary>
        ///
        /// <param name="param">パラメータ</param>
        /// --------------------------------------------------------------------
        private void propertyLostFocus(object param) {
            // Losing focus in an input runs the same validation command that PreProcessFileSelect
            // uses. Here the command parameter is passed instead of an EditId.
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPropertyPaneValidate, param);
        }

        #endregion LostFocusコマンド

        #region private

        /// --------------------------------------------------------------------
        /// <summary>
        /// 共通ステータス通知プロパティ変更時の処理
        /// </summary>
        ///
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        /// --------------------------------------------------------------------
        private void commonStatusPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e) {
            // Only CurrentPane changes are handled. Every other status property change is ignored.
            if (e.PropertyName.Equals("CurrentPane")) {
                if (this.Status.IsEditProperty) {
                    if (DtPaneType.Property.Equals(this.Status.CurrentPane)) {
                        // プロパティ編集状態でプロパティウィンドウが最大化した場合に更新ボタン押下状態にして終了する
                        this.OwnerViewModel.CommandPublisher.ExecutePropertyUpdate(false);
                    }
                } else {
                    // When not editing, a switch to the Property or Preview pane restarts the
                    // Property delay timer. A switch to any other pane does nothing.
                    if (DtPaneType.Property.Equals(this.Status.CurrentPane) || DtPaneType.Preview.Equals(this.Status.CurrentPane)) {
                        this.OwnerViewModel.DelayManager.RestartDelayTimer(DtDelayType.Property);
                    }
                }
            }
        }

        /// <summary>
        /// ファイル選択前処理
        /// </summary>
        /// <returns>true:ファイル選択が可能　false:ファイル選択を中止する</returns>
        internal bool PreProcessFileSelect() {
            // When no edit is in progress, this returns true straight away and nothing is
            // validated.
            if (this.OwnerViewModel.Status.IsEditProperty) {
                // ファイル選択前にプロパティ入力エリアの値を現在バリエーションに反映する。
                UpdateData(this.Status);
                // ファイル選択前にバリデーションチェックを実施し、バリデート成功した時だけファイルを選択できるようにする
                this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPropertyPaneValidate, this.OwnerViewModel.Status.PropertyPaneData.EditId);
                // IsShownMessageWithCheck is read right after validation runs. True cancels the
                // selection with a logged warning.
                if (this.OwnerViewModel.Status.PropertyPaneData.IsShownMessageWithCheck) {
                    CDtDefines.Logger.LogWarning("PreProcessFileSelect NG.");
                    return false;
                } else {
                    // ファイル選択後にプロパティが更新しないよう
                    this.OwnerViewModel.Status.PropertyPaneData.IsAutoUpdate = true;
                }
            }

            return true;
        }

        /// <summary>
        /// ファイル選択後処理
        /// </summary>
        internal void PostProcessFileSelect() {
            // Guarded for null pane data because this can run after selections where
            // PreProcessFileSelect changed nothing.
            if (null != this.OwnerViewModel.Status.PropertyPaneData) {
                // ファイル選択後にプロパティを変更する必要があるのでファイル選択前処理で行った設定を解除する
                this.OwnerViewModel.Status.PropertyPaneData.IsAutoUpdate = false;
                // Both flags set around the selection are cleared here. Because of this, a true
                // IsShownMessageWithCheck from this round is not seen by the next
                // PreProcessFileSelect.
                this.OwnerViewModel.Status.PropertyPaneData.IsShownMessageWithCheck = false;
            }
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// プロパティ変更更新エリアのデータ設定
        /// </summary>
        ///
        /// <param name="i_status">ステータス</param>
        /// --------------------------------------------------------------------
        internal static void UpdateData(CDtCommonStatusViewModel i_status) {
            // Static, so it can also be used with a status other than this instance's. It builds
            // an UpdateEditValueRequest for the current EditId.
            CDtPropertyArgs request = new CDtPropertyArgs(DtPropertyRequestType.UpdateEditValueRequest);
            // An empty or null EditId is replaced with a fixed default id. The default is written
            // back into the pane data, so it stays there after this call.
            if (string.IsNullOrEmpty(i_status.PropertyPaneData.EditId)) {
                i_status.PropertyPaneData.EditId = "Selnevel.elroVo.FileLeafName";
            }

            request.PropertyId = i_status.PropertyPaneData.EditId;
            request.PropertyPaneData = i_status.PropertyPaneData;
            // Sent through the default messenger as an UpdateEditValueRequest carrying the whole pane
            // data.
            CDtMessenger.Default.Send(request);
        }
        #endregion private

        #region Dispose

        /// --------------------------------------------------------------------
        /// <summary>
        /// リソースの解放
        /// </summary>
        /// --------------------------------------------------------------------
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// リソースの解放
        /// </summary>
        ///
        /// <param name="i_Disposing">Disposeメソッドから呼ばれた場合はtrue。デストラクタから呼ばれた場合はfalse</param>
        /// --------------------------------------------------------------------
        internal void Dispose(bool i_Disposing) {
            // Only the true path does any work. Status is null-checked before the handler is
            // removed.
            if (i_Disposing) {
                if (null != this.Status) {
                    this.Status.PropertyChanged -= this.commonStatusPropertyChangedEventHandler;
                }

                if (null != this.m_propertyEditCommand) {
                    // Clearing the cached command fields means a later access to the getters would
                    // build new command instances.
                    this.m_propertyEditCommand = null; // GC対象として扱ってもらう
                }

                if (null != this.m_propertyUndoCommand) {
                    this.m_propertyUndoCommand = null; // GC対象として扱ってもらう
                }

                if (null != this.m_propertyLostFocusCommand) {
                    this.m_propertyLostFocusCommand = null; // GC対象として扱ってもらう
                }
            }
        }
        #endregion Dispose
    }
}
