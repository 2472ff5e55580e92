/*
 * Keeps the preview pane's area size in the shared Status.PreviewItem and turns preview-pane
 * actions into command ids sent through the owner's CommandPublisher. The constructor subscribes
 * to PreviewItem.PropertyChanged, and most of the work happens in that handler. When
 * PushPreviewCommand is raised while the pane is visible, it asks the publisher to read either the
 * selected folder or the selected files, then clears the flag. When the editor's page or undo/redo
 * properties change for a PDF, it triggers CDtUIAgent.ChangeCanExecute. Dispose(true) removes the
 * subscription again.
 */
namespace Selnevel.elroVo.Browser.ViewModel.UI {
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Input;
    using Selnevel.iW.Common.Library.Log;
    using Selnevel.elroVo.Browser.Common;
    using Selnevel.elroVo.Browser.ViewModel.Common;
    using Selnevel.elroVo.CommonUI.MVVMToolKit;
    using Selnevel.elroVo.CommonUI.MVVMToolKit.Command;

    /// --------------------------------------------------------------------
    /// <summary>
    /// 右ペインに表示する「プレビュー」エリアのビューモデル
    /// </summary>
    /// --------------------------------------------------------------------
    public class CDtPreviewPaneViewModel : CDtUIViewModelBase, IDisposable {
        /// --------------------------------------------------------------------
        /// <summary>
        /// コンストラクタ
        /// </summary>
        ///
        /// <param name="i_ownerViewModel">イベントの仲介役</param>
        /// --------------------------------------------------------------------
        public CDtPreviewPaneViewModel(IDtBrowserInnerViewModel i_ownerViewModel)
            : base(i_ownerViewModel) {
            try {
                // The start and end log calls are wrapped in try/finally, so the end entry is
                // written even if the subscription throws.
                CDtDefines.Logger.LogFunctionStart(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
                // While subscribed, PreviewItem's event holds a reference to this view model.
                // Dispose(true) is the only place that removes the handler.
                this.Status.PreviewItem.PropertyChanged += this.previewItemPropertyChanged;
            } finally {
                CDtDefines.Logger.LogFunctionEnd(this.GetType().Name + "." + CIwLogger.GetMethodName(".ctor"));
            }
        }

        #region プロパティ

        /// --------------------------------------------------------------------
        /// <summary>
        /// プレビューエリアに表示する領域の幅を取得または設定します。
        /// </summary>
        ///
        /// <value>表示する領域の幅（ピクセル）。</value>
        /// --------------------------------------------------------------------
        public double Width {
            // Width and Height store nothing themselves. They read and write Status.PreviewItem,
            // so other code sharing that status sees the same area size.
            get {
                return this.Status.PreviewItem.AreaWidth;
            }

            set {
                this.Status.PreviewItem.AreaWidth = value;
            }
        }

        /// --------------------------------------------------------------------
        /// <summary>
        /// プレビューエリアに表示する領域の高さを取得または設定します。
        /// </summary>
        ///
        /// <value>表示する領域の高さ（ピクセル）。</value>
        /// --------------------------------------------------------------------
        public double Height {
            // This getter works like Width but for AreaHeight. No change notification is raised
            // from this class.
            get {
                return this.Status.PreviewItem.AreaHeight;
            }

            set {
                this.Status.PreviewItem.AreaHeight = value;
            }
        }

        #endregion プロパティ

        #region 完了コマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// 完了コマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand CompletedCommand {
            get {
                // Each command getter builds its CDtRelayCommand on first access and caches it in
                // the backing field. Later bindings get the same instance.
                if (null == this.m_completedCommand) {
                    this.m_completedCommand = new CDtRelayCommand(this.completed);
                }

                return this.m_completedCommand;
            }
        }
        private ICommand m_completedCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// 完了
        /// </summary>
        ///
        /// <param name='param'>パラメータ</param>
        /// --------------------------------------------------------------------
        private void completed(object param) {
            // The command parameter is passed to the publisher unchanged as the only argument
            // after the command id.
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneCompleted, param);
        }
        #endregion 完了コマンド

        #region ズーム設定コマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// ズーム設定コマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand ZoomSettingCommand {
            get {
                if (null == this.m_zoomSettingCommand) {
                    this.m_zoomSettingCommand = new CDtRelayCommand(this.zoomSetting);
                }

                return this.m_zoomSettingCommand;
            }
        }
        private ICommand m_zoomSettingCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// ズーム設定
        /// </summary>
        ///
        /// <param name='param'>パラメータ</param>
        /// --------------------------------------------------------------------
        private void zoomSetting(object param) {
            // Unlike completed, this call passes a leading true before the parameter. updateStatus
            // uses the same argument shape.
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneZoomSetting, true, param);
        }

        #endregion ズーム設定コマンド

        #region Thumbnailコマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// Thumbnailコマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand ThumbnailCommand {
            get {
                if (null == this.m_thumbnailCommand) {
                    this.m_thumbnailCommand = new CDtRelayCommand(this.thumbnail);
                }

                return this.m_thumbnailCommand;
            }
        }
        private ICommand m_thumbnailCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// Thumbnail
        /// </summary>
        ///
        /// <param name="param">パラメータ</param>
        /// --------------------------------------------------------------------
        private void thumbnail(object param) {
            ////parameter[0] : thumbnail image
            ////parameter[1] : page
            object[] parameters = param as object[];
            // The parameter must be an object[] of exactly two items: the thumbnail image, then
            // the page. A null, a non-array or an array of any other length makes the command
            // return without sending anything.
            if ((null == parameters) || (2 != parameters.Length)) {
                return;
            }

            // The two array items are unpacked and sent as separate arguments, not as the array
            // itself.
            this.OwnerViewModel.CommandPublisher.Execute(
                DtCommandId.CmdPreviewPaneThumbnail,
                parameters[0],
                parameters[1]);
        }
        #endregion Thumbnailコマンド

        #region UpdateStatusコマンド

        /// --------------------------------------------------------------------
        /// <summary>
        /// Update Statusコマンド
        /// </summary>
        /// --------------------------------------------------------------------
        public ICommand UpdateStatusCommand {
            get {
                if (null == this.m_updateStatusCommand) {
                    this.m_updateStatusCommand = new CDtRelayCommand(this.updateStatus);
                }

                return this.m_updateStatusCommand;
            }
        }
        private ICommand m_updateStatusCommand;

        /// --------------------------------------------------------------------
        /// <summary>
        /// Update Status
        /// </summary>
        ///
        /// <param name='param'>パラメータ</param>
        /// --------------------------------------------------------------------
        private void updateStatus(object param) {
            this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneUpdateStatus, true, param);
        }

        #endregion UpdateStatusコマンド

        #region private

        /// --------------------------------------------------------------------
        /// <summary>
        /// プレビュープロパティ変更通知プロパティ変更時の処理
        /// </summary>
        ///
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベントデータ</param>
        /// --------------------------------------------------------------------
        private void previewItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            ////プレビュー要求が行われた場合
            if ((e.PropertyName == "PushPreviewCommand") && (Visibility.Visible == this.OwnerViewModel.PreviewPaneVisibility)) {
                // PushPreviewCommand works as a one-shot request flag. Only a true value starts a
                // read, and the handler sets it back to false after sending.
                if (this.Status.PreviewItem.PushPreviewCommand) {
                    Collection<IDtViewItemInfo> collection = this.Status.SelectedFileListItems;
                    ////1ファイルのみ選択でフォルダの場合
                    if (((1 == collection.Count)) && (DtFileType.Folder == collection[0].ViewItemType)) {
                        this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneReadFolder, collection);
                    } else {
                        this.OwnerViewModel.CommandPublisher.Execute(DtCommandId.CmdPreviewPaneReadFile, collection);
                    }

                    // The flag is reset after the read command is sent. If this assignment raises
                    // PropertyChanged again, the handler sees false and sends nothing more.
                    this.Status.PreviewItem.PushPreviewCommand = false;
                }
            } else if (e.PropertyName == "TotalPageInEditor" || e.PropertyName == "SelectPagesInEditor" || e.PropertyName == "UndoRedoType") {
                // Editor page-count, page-selection and undo/redo changes only lead to
                // CDtUIAgent.ChangeCanExecute when the previewed file path is a PDF. For other
                // files these notifications are ignored.
                if (CDtBrowserCheckUtility.IsPdf(this.Status.PreviewItem.FilePath)) {
                    CDtUIAgent.ChangeCanExecute();
                }
            }
        }
        #endregion private

        #region Dispose

        /// --------------------------------------------------------------------
        /// <summary>
        /// リソースの解放
        /// </summary>
        /// --------------------------------------------------------------------
        public void Dispose() {
            // Dispose(true) detaches the handler, and SuppressFinalize tells the runtime not to
            // finalize this instance.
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
            // Only the true path does any work. A call with false leaves the PreviewItem
            // subscription in place.
            if (i_Disposing) {
                this.Status.PreviewItem.PropertyChanged -= this.previewItemPropertyChanged;
            }
        }
        #endregion Dispose
    }
}
